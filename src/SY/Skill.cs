/*
 * Four skills; Supershot is zero, the default for uninitialized fields.
 */
namespace SY
{
    public enum Skill
    {
        Supershot,
        Dash,
        Hover,
        Boost
    }
}
