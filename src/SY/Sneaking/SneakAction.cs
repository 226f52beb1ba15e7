/*
 * Two sneaking actions: Appear is zero and Disappear is one.
 */
namespace SY
{
    public enum SneakAction
    {
        Appear,
        Disappear,
    }
}
