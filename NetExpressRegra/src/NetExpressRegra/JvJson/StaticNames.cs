namespace NetExpressRegra.JvJson
{
    public static class StaticNames
    {
        /// <summary>
        /// The class name that JvAnalize logs under.
        /// </summary>
        public const string PackName = "JvAnalize";
    }
}
