namespace DormeVik.Model
{
    /// <summary>
    /// Numeric codes as the connector schemas translate them; the CSV files carry the numbers.
    /// </summary>
    public enum InstructionalSetting
    {
        /// <summary>
        /// -1 is the schema default for a setting the SIS does not give.
        /// </summary>
        Unknown = -1
    }
}
