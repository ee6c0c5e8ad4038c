namespace DormeVik.Roster.Import
{
    /// <summary>
    /// Selects how many campuses an import is allowed to touch.
    /// </summary>
    public enum SyncMode
    {
        /// <summary>
        /// Organization Import means all campuses are checked/persisted against the campusCode associated (if any).
        /// </summary>
        Organization,

        /// <summary>
        /// Whereas CampusSet means only one campus is updated, and usually determines that to be the CampusCode given
        /// as a constructor argument to the CampusRosterImporter class.
        /// </summary>
        Campus
    }
}
