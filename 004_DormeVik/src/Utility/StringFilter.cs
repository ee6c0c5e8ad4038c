using System.Text;

namespace DormeVik.Utility
{
    /// <summary>
    /// Clean-up of names read from SIS exports.
    /// </summary>
    public static class StringFilter
    {
        /// <summary>
        /// Puts a name in proper case: the first letter of each part upper case and the rest lower
        /// case, a part starting after a space, hyphen, apostrophe or period; e.g. "SMITH-JONES"
        /// gives "Smith-Jones" and "o'neil" gives "O'Neil".
        /// </summary>
        public static string CleanName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;

            StringBuilder ret = new StringBuilder(name.Length);
            bool startOfPart = true;
            foreach (char c in name.Trim())
            {
                ret.Append(startOfPart ? char.ToUpperInvariant(c) : char.ToLowerInvariant(c));
                startOfPart = c == ' ' || c == '-' || c == '\'' || c == '.';
            }
            return ret.ToString();
        }
    }
}
