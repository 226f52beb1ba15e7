/*
 * Pickup rarity tiers and pickup kinds, including keys and cosmetics.
 */
using UnityEngine;

public enum Rarity
{
    Key,
    Crystal,
    Item,
    Major,
    Scarab,
    Map,
    Normal,
}

public enum PickupType 
{
    BossKey,
    CrystalKey,
    Hp,
    Energy,
    Item,
    Skill,
    CrystalBoss,
    Cosmetic,
}
