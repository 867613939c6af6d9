namespace Zalviria.Win.Core.Utilities
{
    public static class WinUtility
    {
        /// <summary>
        /// TRUE when the text is null, empty or only white space.
        /// </summary>
        public static bool IsNullOrWhiteSpace(string text)
        {
            return null == text || 0 == text.Trim().Length;
        }
    }
}
