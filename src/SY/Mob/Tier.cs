/*
 * Three tiers; Tier1 is zero and therefore the default value.
 */
namespace SY
{
    public enum Tier
    {
        Tier1,
        Tier2,
        Tier3,
    }
}
