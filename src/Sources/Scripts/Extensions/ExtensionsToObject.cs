/// <summary> Set of utils and extension methods related to any object </summary>
public static class ExtensionsToObject
{
    #region Public static methods (Simple Read-Only)

    /// <summary> The string of any value (enums, numbers, chars, types...). </summary>
    public static string Str(this object obj)
    {
        // A null obj throws NullReferenceException here.
        return obj.ToString();
    }

    #endregion
}
