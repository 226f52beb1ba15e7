/*
 * Two enumerations select how a text value is formatted and rounded.
 */
using TMPro;
using UnityEngine;

namespace SY.U
{
    public enum TextDisplayMode
    {
        None,
        CurrAndMax,
        CurrOnly,
        Percent,
        Ratio,
    }

    /// <summary>
    /// Closest is zero, so rounding defaults to it.
    /// </summary>
    public enum TextRoundMode
    {
        Closest,
        RoundUp,
        RoundDown,
    }
}
