/*
 * Groups the ambient sound effects by biome, using the name prefix, then starts them as loops or
 * fades them out. Init must run before Play or StopAll, because both read the map it builds.
 */
using System.Collections.Generic;

public static class AmbientSfx
{
    static Dictionary<Biome, List<Sfx>> ambientSfx;
    public static void Init()
    {
        ambientSfx = new Dictionary<Biome, List<Sfx>>();
        foreach (Biome biome in EnumHelper.ToArray<Biome>())
            ambientSfx[biome] = new List<Sfx>();
        // A sound is listed under every biome whose name follows the prefix at the start of its
        // name, so one sound can land under several biomes when one biome name begins another.
        foreach (Sfx sfx in EnumHelper.ToArray<Sfx>())
            if (sfx.Str().StartsWith("Ambient"))
                foreach (Biome biome in EnumHelper.ToArray<Biome>())
                    if (sfx.Str().StartsWith("Ambient" + biome.ToString()))
                        ambientSfx[biome].Add(sfx);
    }
    public static void Play(Biome biome)
    {
        // The junkyard stays silent once the final boss world flag is set.
        if (biome == Biome.Junkyard && WorldState.Get("FinalBossBeaten"))
            return;
        foreach (Sfx sfx in ambientSfx[biome])
            Sounds.PlayLoop(sfx, 1);
    }
    public static void StopAll()
    {
        foreach (List<Sfx> sfxList in ambientSfx.Values)
            foreach (Sfx sfx in sfxList)
                Sounds.Fade(sfx, 0f, 1f, true);
    }
}
