/*
 * Shows one stat's button, icon and a row of level crystals. Set assigns the stat, redraws and
 * loads its icon. UpdateView enables the button when the stat can be raised, marks the maxed frame
 * and outline, shows one crystal per possible level and lights those already reached. StatsUp
 * animates the crystal for the newest level, plays a particle at it, and plays either the maxed or
 * the level-up sound and particle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StatsView : MonoBehaviour
{
    public Stats Id { get; private set; }
    public SGButton Button { get; private set; }
    public StatsCrystal[] StatsCrystal { get; private set; }
    [SerializeField]
    private Color outlineNormal;
    [SerializeField]
    private Color outlineMaxed;
    private ParticleSystem particleMaxed;
    private ParticleSystem particleUp;
    private Image icon;
    private Image frameMaxed;
    private Outline iconOutline;

    private void Awake()
    {
        Button = GetComponent<SGButton>();

        icon = gameObject.GetComponentNamed<Image>("Icon", true);
        StatsCrystal = GetComponentsInChildren<StatsCrystal>(true);
        frameMaxed = gameObject.GetComponentNamed<Image>("FrameMaxed", true);
        particleMaxed = gameObject.GetComponentNamed<ParticleSystem>("ParticleMaxed", true);
        particleUp = gameObject.GetComponentNamed<ParticleSystem>("ParticleUp", true);
        iconOutline = icon.GetComponent<Outline>();
    }

    public void Set(Stats id)
    {
        Id = id;

        UpdateView();

        icon.sprite = SpriteData.StatsIcons[id];

        icon.SetNativeSize();
    }

    public void StatsUp()
    {
        // Expects the level to have already risen, so the newest crystal sits at level minus one:
        // at level 3 it is StatsCrystal[2]. The level must be at least 1 here.
        StatsCrystal crystal = StatsCrystal[PlayerState.StatsLevel[Id] - 1];

        // Killing tweens and resetting the scale to 1 stops an earlier pop from leaving the
        // crystal mid-scale, so From() pops it again from 2.5 down to 1.
        crystal.transform.DOKill();
        crystal.transform.SetScale(1);

        crystal.transform
            .DOScale(2.5f, 0.5f)
            .From()
            .SetEase(Ease.OutBack)
            .SetUpdate(true);

        // The shake starts 0.18 s into the 0.5 s pop. Both tweens use unscaled time, so they play
        // while the game is paused.
        crystal.transform.DOShakePosition(0.15f, 3.5f, 50)
            .SetDelay(0.18f)
            .SetUpdate(true);

        ParticleMaster.Play(Particles.StatsUp, crystal.transform.position);

        bool maxedLevel = PlayerHelper.IsMaxed(Id);

        Sounds.Play(maxedLevel ? Sfx.StatsMaxed : Sfx.StatsUp);

        if (maxedLevel)
            particleMaxed.Play();
        else
            particleUp.Play();
    }

    public void UpdateView()
    {
        Button.SetInteractable(PlayerHelper.StatsButtonAvailable(Id));

        int level = PlayerState.StatsLevel[Id];
        int levelMax = PlayerData.GetStatsData(Id).LevelMax;

        frameMaxed.enabled = level == levelMax;
        iconOutline.effectColor = level == levelMax ? outlineMaxed : outlineNormal;

        // With levelMax 5 and level 2, five crystals show and the first two are lit; any crystals
        // beyond levelMax are hidden.
        for (int i = 0; i < StatsCrystal.Length; i++)
        {
            StatsCrystal[i].gameObject.SetActive(i < levelMax);

            StatsCrystal[i].Crystal.enabled = i < level;
        }
    }
}
