using System.Text.RegularExpressions;

namespace cylerel.Components.StringValidator
{
    /// <summary>
    /// Checks the form of user-entered strings.
    /// </summary>
    public static class StringValidator
    {
        // local@domain.tld: dot-separated atoms of the usual address characters on the left, and
        // dot-separated host labels ending in a top-level domain of two or more letters on the right.
        private static readonly Regex s_email = new Regex(
            @"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}\z");

        // An optional leading '@', then 1 to 15 letters, digits or underscores.
        private static readonly Regex s_twitter = new Regex(@"^@?[A-Za-z0-9_]{1,15}\z");

        public static bool IsEmailAddress(string text)
        {
            return text != null && s_email.IsMatch(text);
        }

        public static bool IsTwitterAccount(string text)
        {
            return text != null && s_twitter.IsMatch(text);
        }
    }
}
