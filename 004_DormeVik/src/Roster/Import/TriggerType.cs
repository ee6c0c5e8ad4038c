namespace DormeVik.Roster.Import
{
    /// <summary>
    /// How an import is started.
    /// </summary>
    public enum TriggerType
    {
        /// <summary>
        /// Indicates that the roster update method is time dependent.
        /// </summary>
        Scheduled,

        /// <summary>
        /// Indicates that the roster update method is a LED file
        /// </summary>
        Monitor
    }
}
