/// <summary> Set of utils and extension methods related to floats </summary>
public static class ExtensionsToFloat
{
    #region Public static methods (Simple Read-Only)

    /// <summary> The value snapped to the duration grid. </summary>
    public static float Duration(this float value)
    {
        return SnapHelper.Duration(value);
    }

    #endregion
}
