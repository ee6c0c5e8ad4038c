/*
 * Import modes: a full compare or a change set only.
 */
namespace DormeVik.Roster.Import
{
    public enum ImportType
    {
        FullCompare,
        ChangeSet
    }


}
