namespace Talmevel.Common.Utilities
{
    /// <summary>
    /// String helpers of the media layer's messages and file names.
    /// </summary>
    public static class StringUtil
    {
        /// <summary>
        /// The text in double quotes, for messages: abc gives "abc".
        /// </summary>
        public static string Enquote(string text)
        {
            return "\"" + text + "\"";
        }

        /// <summary>
        /// The text without its last count characters.
        /// </summary>
        public static string RemoveFinal(string text, int count)
        {
            ChkArg.IsNotNull(text, nameof(text));
            ChkArg.IsTrue(count >= 0 && count <= text.Length, "{0} must be between 0 and the length of the text.", nameof(count));
            return text.Substring(0, text.Length - count);
        }
    }
}
