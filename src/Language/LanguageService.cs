namespace PELDEBEX.Client.Language
{
    public static class LanguageService
    {
        /// <summary>
        /// The text for the key, formatted with the args. No translation table is loaded, so the
        /// key itself is the text.
        /// </summary>
        public static string GetString(string key, params object[] args)
        {
            return string.Format(key, args);
        }
    }
}
