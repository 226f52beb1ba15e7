/*
 * Each frame, shows the player's hp as crystal images: one for each max hp point, fully opaque up
 * to the current hp and faded after it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpView : MiniBehaviour
{
    [SerializeField]
    private Image[] crystals;
    [SerializeField]
    private float emptyAlpha = 0.25f;

    protected override void MiniUpdate()
    {
        if (Player.Instance == null)
            return;

        var destroyable = Player.Instance.Destroyable;

        for (int i = 0; i < crystals.Length; i++)
        {
            // With HpMax 3 and HpCurr 1, crystal 0 is opaque, crystals 1 and 2 use emptyAlpha, and
            // crystals from 3 on are hidden.
            crystals[i].gameObject.SetActive(i < destroyable.HpMax);
            crystals[i].SetAlpha(i < destroyable.HpCurr ? 1f : emptyAlpha);
        }
    }
}
