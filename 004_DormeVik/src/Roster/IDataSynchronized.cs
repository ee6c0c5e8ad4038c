namespace DormeVik.Roster;

/// <summary>
/// Roster record that an import can match to its source row through SisId and the owning
/// ImporterId.
/// </summary>
public interface IDataSynchronized
{
    string ObjectClass { get; }
    int ImporterId { get; set; }
    int ObjectId { get; }
    string SisId { get; set; }

    /// <summary>
    /// This function is called from a data import to commit whatever modifications
    /// are necessary to the local data object.  
    /// </summary>
    /// <param name="syncMethod"></param>
    void StartImport(int syncMethod);
}
