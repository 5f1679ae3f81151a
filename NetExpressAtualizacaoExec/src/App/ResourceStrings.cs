namespace App
{
    /// <summary>
    /// The program's hidden string table is not part of this source: no table ships and nothing is
    /// decoded, so every id gives an empty string.
    /// </summary>
    internal static class ResourceStrings
    {
        public static string DecodeString(int id)
        {
            return string.Empty;
        }
    }
}
