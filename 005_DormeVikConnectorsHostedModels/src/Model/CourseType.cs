namespace DormeVik.Model
{
    /// <summary>
    /// Numeric codes as the connector schemas translate them; the CSV files carry the numbers.
    /// </summary>
    public enum CourseType
    {
    }
}
