namespace DormeVik.Model
{
    /// <summary>
    /// Numeric codes as the connector schemas translate them; the CSV files carry the numbers.
    /// </summary>
    public enum Section504Status
    {
        None = 0
    }
}
