/*
 * Dungeon entrance that shows an aura, an ambient sound loop and an uncleansed sprite until its
 * dungeon is cleansed; on state load it calls UpdateView instead of the base lock refresh.
 */
using UnityEngine;
public class TransitionDungeonOutside : Transition
{
    public ParticleSystem DungeonParticle;
    public ParticleSystem ParticleCleanse1;
    public ParticleSystem ParticleCleanse2;
    public PolygonCollider2D ColliderPhysic { get; private set; }
    private SoundLoopPlayer soundAmbient;
    private SpriteRenderer spriteClean;
    protected override void Awake()
    {
        base.Awake();
        ColliderPhysic = gameObject.GetComponentNamed<PolygonCollider2D>("SpriteClean");
        spriteClean = gameObject.GetComponentNamed<SpriteRenderer>("SpriteClean");
        soundAmbient = GetComponentInChildren<SoundLoopPlayer>();
        DungeonParticle = gameObject.GetComponentNamed<ParticleSystem>("DungeonAura");
        ParticleCleanse1 = gameObject.GetComponentNamed<ParticleSystem>("DungeonCleanse1");
        ParticleCleanse2 = gameObject.GetComponentNamed<ParticleSystem>("DungeonCleanse2");
    }
    protected override void OnGameStateLoaded()
    {
        UpdateView();
    }
    public void UpdateView()
    {
        // The dungeon number is the destination's last character, so a destination ending in 3
        // reads Dungeon3CrystalBoss; int.Parse throws if that character is not a digit.
        var dungeon = int.Parse(destinationLocation.GetLastChars(1));
        // Dungeon 5 also counts as cleansed once Dungeon5Destroyed is set.
        var isDungeonCleansed =
            WorldState.Get("Dungeon" + dungeon + "CrystalBoss") ||
            (dungeon == 5 && WorldState.Get("Dungeon5Destroyed"));
        soundAmbient.SetActive(!isDungeonCleansed);
        DungeonParticle.SetPlayOnAwake(!isDungeonCleansed);
        if (spriteClean != null)
            spriteClean.enabled = !isDungeonCleansed;

        if (isDungeonCleansed)
        {
            // The sound only starts or stops on an active object, and Clear removes aura particles
            // that are already emitted.
            if (gameObject.activeInHierarchy) soundAmbient.Stop();
            DungeonParticle.Clear();
            DungeonParticle.Stop();
            return;
        }

        if (gameObject.activeInHierarchy) soundAmbient.Play();
        DungeonParticle.Play();
    }
}
