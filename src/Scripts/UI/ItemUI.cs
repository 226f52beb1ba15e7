/*
 * Refreshes the inventory item page: the HP shard, currencies, skills, one energy icon per Energy
 * level, and the weapon slot, which shows only when the player has a weapon item.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemUI : MonoBehaviour
{
    [SerializeField]
    private Image weapon;
    [SerializeField]
    private Image[] energyIcons;
    [SerializeField]
    private TMP_Text weaponText;
    //Others
    [SerializeField]
    private CurrencyView[] currencies;
    [SerializeField]
    private SkillView[] skillViews;
    [SerializeField]
    private HpShardView hpShardViews;
    public SkillView[] SkillViews => skillViews;

    public void UpdateView()
    {
        hpShardViews.UpdateView();

        foreach (var currency in currencies)
        {
            currency.UpdateView();
        }

        foreach (var skillView in skillViews)
        {
            skillView.UpdateView();
        }

        for (int i = 0; i < energyIcons.Length; i++)
        {
            // Icons below the Energy level are shown, so level 2 with four icons shows the first
            // two.
            energyIcons[i].gameObject.SetActive(i < PlayerState.StatsLevel[Stats.Energy]);
        }

        weapon.transform.parent.gameObject.SetActive(PlayerHelper.HasWeaponItem);

        if (PlayerHelper.HasWeaponItem)
        {
            weaponText.text = ScriptLocalization.Inventory_Stats.BulletNumber + " " +ScriptLocalization.Inventory_Other.Level + PlayerStats.BulletNumber;
            // Sprites are indexed from zero while BulletNumber counts from one, so BulletNumber 1
            // uses Weapons[0]. SetNativeSize then fits the image to that sprite.
            weapon.sprite = SpriteData.Weapons[PlayerStats.BulletNumber - 1];
            weapon.SetNativeSize();
        }
    }
}
