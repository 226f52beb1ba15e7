/*
 * Fourteen weapon groups lettered A through N, valued zero to thirteen.
 */
namespace SY
{
    public enum WeaponGroup
    {
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        I,
        J,
        K,
        L,
        M,
        N,
    }
}
