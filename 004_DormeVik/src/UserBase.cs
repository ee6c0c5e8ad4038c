using System;

namespace DormeVik
{
    /// <summary>
    /// The name fields students and staff members share.
    /// </summary>
    [Serializable]
    public class UserBase
    {
        public string FirstName { get; set; } = string.Empty;

        public string MiddleName { get; set; } = string.Empty;

        public string LastName { get; set; } = string.Empty;

        public string Suffix { get; set; } = string.Empty;

        public string Username { get; set; } = string.Empty;

        /// <summary>
        /// First and last name, e.g. "Ann Lee".
        /// </summary>
        public string DisplayName
        {
            get { return (FirstName + " " + LastName).Trim(); }
        }
    }
}
