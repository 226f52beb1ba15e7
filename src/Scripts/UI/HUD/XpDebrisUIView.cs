/*
 * Fills the XP panel with crystal debris that stands for experience. Loading a state clears the
 * panel and rebuilds debris for the current XP total, and each XP increase adds debris for the
 * gain. AddCrystals splits an amount into crystal prefabs using PlayerData.XpCrystalValue and
 * stacks each new piece higher through intervalY. A delayed tween resets that offset one second
 * after the last call. Clear removes the pieces by finding their Rigidbody2D components.
 */
using DG.Tweening;
using UnityEngine;

public class XpDebrisUIView : MiniBehaviour
{
    [SerializeField]
    private GameObject[] xpDebrisUI;

    private const string TweenIdIntervalKill = "TweenIdIntervalKill";
    [SerializeField]
    private float scale = 30f;
    private int sortingOrder;
    private const float DistMin = 7f;
    private float intervalY;

    private void Start()
    {
        XpSystem.Instance.Increased += OnXpIncrease;
    }

    protected override void OnGameStateLoaded()
    {
        Clear();

        AddCrystals(XpSystem.Instance.Curr, 25f);
    }

    private void OnXpIncrease(int value)
    {
        AddCrystals(value, 113f);
    }

    private void AddCrystals(int gain, float height)
    {
        // Killing the pending reset keeps intervalY growing across calls that come within one
        // second, so pieces from quick gains stack instead of overlapping.
        DOTween.Kill(TweenIdIntervalKill);

        // Each pass walks the prefabs in array order and takes a crystal whenever the remaining
        // gain covers its value. Example with values 10 and 1 and a gain of 12: the first pass
        // spawns 10 then 1, leaving 1, and the second pass skips 10 and spawns 1.
        while (gain > 0)
            for (int i = 0; i < xpDebrisUI.Length; i++)
            {
                int value = PlayerData.XpCrystalValue[i];

                if (gain >= value)
                {
                    gain -= value;

                    Sounds.Play(Sfx.DropXpDebris + "1", 1.0f, null, 0.78f);

                    GameObject instance = Instantiate(xpDebrisUI[i]);

                    sortingOrder++;

                    if (sortingOrder > 120)
                    {
                        sortingOrder = 11;
                    }

                    instance.transform.SetParent(transform);
                    instance.transform.SetScale(scale);
                    // X is randomised by RandSplit(5), and Y rises 7 per piece from the given
                    // height. Starting from an offset of 0 at height 113, the third piece lands at
                    // 127.
                    instance.transform.localPosition = new Vector3(
                        Maths.RandSplit(5f),
                        height + intervalY);

                    intervalY += DistMin;
                }
            }

        DOVirtual.DelayedCall(1.0f, () => intervalY = 0).SetId(TweenIdIntervalKill);
    }

    public void Clear()
    {
        foreach (var rb in transform.GetComponentsInChildren<Rigidbody2D>())
        {
            Destroy(rb.gameObject);
        }
    }
}
