/*
 * Runs the XP crystal display and the stats-point counter. After a location load it caches the
 * debris view and subscribes to level-ups and stats-point changes. A state load clears LevelingUp,
 * resets the blue crystal and redraws. LevelUpCrystalUI plays a timed sequence that fills the blue
 * crystal and grows the shine, then clears the debris, resets the crystal, redraws and calls the
 * player's level-up view. UpdateView ties the available particle and input prompt to whether the
 * player has enough stats points.
 */
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class XpViewHUD : MiniBehaviour
{
    /// <summary>
    /// Static so other code can read it without a reference. It is true from the start of
    /// LevelUpCrystalUI until the sequence's final callback, and a state load resets it.
    /// </summary>
    public static bool LevelingUp { get; private set; }
    public ParticleSystem ParticleAvailable => particleAvailable;
    public Transform TweenPopTarget => tweenPopTarget;
    public RectTransform XpDropTarget => xpDropTarget;
    [SerializeField]
    private TMP_Text statsPointsText;
    [SerializeField]
    private RectTransform statsPoints;
    [SerializeField]
    private RectTransform xpDropTarget;
    [SerializeField]
    private InputPrompt prompt;
    [SerializeField]
    private Transform tweenPopTarget;
    [SerializeField]
    private ParticleSystem particleTransmutationComplete;
    [SerializeField]
    private ParticleSystem particleAvailable;
    [SerializeField]
    private ParticleSystem particleTransmutation;
    [SerializeField]
    private Image crystal;
    [SerializeField]
    private Image crystalBlue;
    [SerializeField]
    private Image crystalShine;
    [SerializeField]
    private Image crystalBlueGlow;
    private XpDebrisUIView xpDebrisView;

    protected override void OnGameLocationLoaded()
    {
        xpDebrisView = GetComponentInChildren<XpDebrisUIView>(true);

        XpSystem.Instance.LeveledUp += LevelUpCrystalUI;
        PlayerState.StatsPointsChanged += UpdateView;
    }

    protected override void OnGameStateLoaded()
    {
        LevelingUp = false;

        RestoreCrystalBlue();

        UpdateView();
    }

    private void OnEnable()
    {
        // OnEnable can run before XpSystem exists, so the redraw waits until the instance is
        // there.
        if (XpSystem.Instance != null)
            UpdateView();
    }

    private void RestoreCrystalBlue()
    {
        crystalBlueGlow.SetAlpha(0f);
        crystalBlue.fillAmount = 0;
        crystalBlue.rectTransform.SetScale(1);
        crystalBlue.rectTransform.localPosition = Vector3.zero;
        crystalShine.rectTransform.SetSizeDeltaY(0);
    }

    public void LevelUpCrystalUI()
    {
        // Shows one point fewer while the animation plays, so the count appears to rise when the
        // final UpdateView writes the full value. Example: with 3 points the text reads 2 until
        // the sequence ends.
        statsPointsText.text = (PlayerState.StatsPoints - 1).Str();

        LevelingUp = true;

        float time = 1.7f;

        // Runs on unscaled time under the id "TweenLevelUp". Timing: a 1.0 s wait, a callback, a
        // 0.2 s wait, then fill and shine together for 1.7 s, about 2.9 s in all.
        DOTween.Sequence().SetUpdate(true).SetId("TweenLevelUp")
            .AppendInterval(1.0f)
            .AppendCallback(()=> {
                particleTransmutation.Play();
                Sounds.Play(Sfx.StatsPointTransmuationLoad);
                Sounds.Play(Sfx.StatsPointTransmuation);
            }
            )
            .AppendInterval(.2f)
            .Append(
                crystalBlue.DOFillAmount(1, time).SetEase(Ease.Linear)
            )
            .Join(crystalShine.rectTransform.DOSizeDelta(new Vector2(crystalShine.rectTransform.sizeDelta.x,100), time).SetEase(Ease.Linear))
            .AppendCallback(()=>{
                particleTransmutationComplete.Play();
                xpDebrisView.Clear();
                crystalBlueGlow.DOFade(0, 0.3f);

                RestoreCrystalBlue();

                UpdateView();
                LevelingUp = false;
                Player.LevelUpView.LevelUp();
            }
        );
        
    }
    

    private void UpdateView()
    {
        bool hasEnoughStatsPoint = PlayerHelper.HasEnoughStatsPoint;

        if (hasEnoughStatsPoint)
        {
            ParticleAvailable.Play();
        }
        else
        {
            ParticleAvailable.Stop();
        }

        // The counter shows whenever any point exists, while the particle and prompt follow
        // HasEnoughStatsPoint, so the two can differ.
        statsPoints.gameObject.SetActive(PlayerState.StatsPoints > 0);
        statsPointsText.text = PlayerState.StatsPoints.Str();
        prompt.gameObject.SetActive(hasEnoughStatsPoint);
    }
}
