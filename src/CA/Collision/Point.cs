/*
 * Byte-backed enumeration with no named members; any byte value casts to it.
 */
namespace CA
{
    public enum Point : byte
    {

    }
}
