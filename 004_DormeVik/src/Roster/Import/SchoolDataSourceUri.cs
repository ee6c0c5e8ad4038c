using System;

namespace DormeVik.Roster.Import
{
    /// <summary>
    /// Represents the result of a frame query into the sql server.
    /// </summary>
    public class SchoolDataSourceUri
    {
        /// <summary>
        /// When false, Uri is not meaningful and Error explains why.
        /// </summary>
        public bool Success { get; set; }

        public Uri Uri { get; set; }

        public string Error { get; set; }
    }
}
