using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ClientCMS.Common.Helpers
{
    /// <summary>
    /// Page URLs, random suffixes and password hashes.
    /// </summary>
    public class StringHelper
    {
        private const string RandomChars = "abcdefghijklmnopqrstuvwxyz0123456789";

        /// <summary>
        /// The URL a page is stored under: the title in lower case, with each run of characters
        /// that are not letters or digits turned into one hyphen, e.g. "About Us!" gives
        /// "about-us". Letters of every script are kept, so a slug needs nothing from the
        /// language and languageName, which may be null, does not change it.
        /// </summary>
        public static string FriendlyUrl(string title, string languageName)
        {
            var url = new StringBuilder();
            foreach (char c in (title ?? string.Empty).Trim().ToLowerInvariant())
            {
                if (char.IsLetterOrDigit(c))
                {
                    url.Append(c);
                }
                else if (url.Length > 0 && url[url.Length - 1] != '-')
                {
                    url.Append('-');
                }
            }
            return url.ToString().TrimEnd('-');
        }

        public static string RandomString(int length)
        {
            return new string(Enumerable.Range(0, length).Select(i => RandomChars[Random.Shared.Next(RandomChars.Length)]).ToArray());
        }

        /// <summary>
        /// The MD5 hash of the UTF-8 text as 32 lower-case hex digits; passwords are stored and
        /// compared in this form.
        /// </summary>
        public string MD5Hash(string text)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }
}
