/*
 * Draws one power's icon, charge bar and full-charge particle, either in the HUD or in the
 * inventory. Each view copies its bar material. HUD views also subscribe to the power events to
 * fill and flash the bar, play the reload particle and sound, and empty the bar when the power is
 * used. UpdateView hides the view when the player lacks the power and otherwise picks level
 * sprites. UpdateLoadedState shows the full icon once the load ratio reaches 1.
 */
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PowerView : MonoBehaviour
{
    [SerializeField]
    private Power power;
    [SerializeField]
    private bool inHud;
    private Image iconEmpty;
    private Image iconFull;
    private TMP_Text title;
    private Image bar;
    private ParticleSystem particle;

    private float loadRatio => Player.Powers.LoadRatio[power];

    private void Awake()
    {
        bar = gameObject.GetComponentNamed<Image>("Bar", true);
        title = gameObject.GetComponentNamed<TMP_Text>("Title", true);
        iconEmpty = gameObject.GetComponentNamed<Image>("IconEmpty", true);
        iconFull = gameObject.GetComponentNamed<Image>("IconFull", true);
        particle = gameObject.GetComponentNamed<ParticleSystem>("ParticleFull", true);

        Material materialOriginal = bar.material;
        
        // With its own copy, the flash tween and the _FlashIntensity value set here stay on this
        // bar and do not reach others that share the original material.
        bar.material = new Material(materialOriginal);

        if (inHud)
        {
            PlayerPowers.Increased += Increase;
            PlayerPowers.Reloaded += Reloaded;
            PlayerPowers.Used += Used;
        }

        bar.fillAmount = 0;
    }

    private void Increase(Power p)
    {
        if (p != power)
            return;

        bar.fillAmount = loadRatio;
        bar.material.DOKill();

        bar.material.SetFloat("_FlashIntensity", 0f);
        // From() starts the intensity at 0.15 and eases it back to 0 over 0.35 s. The DOKill and
        // reset above stop an earlier flash from leaving a raised value.
        bar.material.DOFlashIntensity(0.15f, 0.35f).From();
    }

    private void Reloaded(Power p)
    {
        if (p != power)
            return;

        particle.Play();
        // The third argument drops by 0.5 per enum value: 2 for a power whose value is 0, 1.5 for
        // 1, and 1 for 2.
        Sounds.Play(Sfx.PlayerBombLoaded, 1f, 2f - (int)p / 2f);
    }

    private void Used(Power p)
    {
        if (p != power)
            return;

        bar.fillAmount = 0;
    }

    public void UpdateLoadedState()
    {
        // The particle object is hidden while the game is paused.
        particle.gameObject.SetActive(!PauseManager.IsPaused);

        bool loaded = loadRatio >= 1;

        iconFull.gameObject.SetActive(loaded);
    }

    public void UpdateView()
    {
        gameObject.SetActive(PlayerHelper.HasPower(power));

        if (PlayerHelper.HasPower(power))
        {
            int level = PlayerStats.GetPowerStats(power);

            // Levels count from one while the sprite lists are indexed from zero, so level 1 uses
            // element 0.
            iconEmpty.sprite = SpriteData.PowersHudEmpty[power][level - 1];
            iconFull.sprite = SpriteData.PowersHudFull[power][level - 1];

            if (inHud)
            {
                if (loadRatio >= 1)
                    particle.Play();
            }
            else
            {
                // Outside the HUD the full icon is always shown, and the title is the localized
                // power name followed by "lvl." and the level.
                title.text = $"{Loc.Get($"Inventory/Stats/Power{power}Level")} lvl.{level}";

                iconFull.gameObject.SetActive(true);
            }
        }
    }
}
