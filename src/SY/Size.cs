/*
 * Four size categories declared Small through Huge, valued zero to three.
 */
namespace SY
{
    public enum Size
    {
        Small,
        Medium,
        Big,
        Huge,
    }
}
