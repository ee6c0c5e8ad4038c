namespace DormeVik.Model
{
    /// <summary>
    /// Numeric codes as the connector schemas translate them; the CSV files carry the numbers.
    /// </summary>
    public enum GradeLevel
    {
        /// <summary>
        /// Grades run -2 (EE) to 12 as the schemas translate them; 99 is the schema default for an unknown grade.
        /// </summary>
        Unknown = 99
    }
}
