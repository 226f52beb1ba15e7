namespace CA
{
    /// <summary>
    /// Two modes with implicit values: Follow is 0 and Forward is 1.
    /// </summary>
    public enum ToTargetMode
    {
        Follow,
        Forward
    }
}
