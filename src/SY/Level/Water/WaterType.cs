/*
 * Five water variants; Normal is the default, zero, for unset fields.
 */
namespace SY
{
    public enum WaterType
    {
        Normal,
        Blue,
        Soiled,
        Dungeon,
        Gold,
    }
}
