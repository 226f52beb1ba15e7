/// <summary>
/// Switches the global current biome and pushes it to music, ambient sound, lighting, ambient
/// particles, bloom and post-processing, all fading over one shared duration. Music is skipped when
/// the caller opts out, the turtle is sailing, the ending cutscene runs or a text message is open.
/// </summary>
public static class BiomeManager
{
    const float CrossfadeDuration = 2f;
    static Biome currentBiome;
    public static Biome Current { get { return currentBiome; } }

    public static void Set(Biome biome, bool dontTriggerMusic = false, float duration = -1)
    {
        // -1 marks the default, so Set(b) fades over 2 seconds while Set(b, false, 0.5f) fades
        // over 0.5.
        duration = (duration == -1) ? CrossfadeDuration : duration;

        SGDebug.Log("Biome change from " + Current + " to " + biome + "(in " + duration + "s)");
        currentBiome = biome;

        if (!NpcTurtle.Sailing && !dontTriggerMusic && !EndingCutscene.IsRunning && !UIManager.TextMessage.IsOpen)
            Music.PlayBiome(biome);
        AmbientSfx.StopAll();
        AmbientSfx.Play(biome);
        LightManager.Instance.UpdateIntensity(biome, duration);
        ParticlesAmbientManager.Instance.Set(biome);

        // Current already returns the new biome here because currentBiome was assigned above.
        var biomeData = FxData.GetBiomeData(Current);
        Fx.BloomToBiomeSettings(duration);
        PostProcessManager.ShadowHighlight(duration, biomeData.Shadows, biomeData.Midtones, biomeData.Highlights);
        PostProcessManager.Vignette(duration, biomeData.VignetteIntensity, biomeData.VignetteSmooth, biomeData.VignetteColor);
        PostProcessManager.WhiteBalance(duration, biomeData.Temperature, biomeData.Tint);
        PostProcessManager.ColorAdjustements(duration, biomeData.PostExposure, biomeData.Contrast, biomeData.Saturation);
    }

    /// <summary>
    /// Resolves the location id to its biome through IdsHelper, then applies it like the overload
    /// above.
    /// </summary>
    public static void Set(string locationId, bool dontTriggerMusic = false, float duration = -1)
    {
        Set(IdsHelper.GetBiome(locationId), dontTriggerMusic, duration);
    }
}
