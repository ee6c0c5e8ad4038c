/*
 * Declares an internal class with only an empty parameterless constructor.
 */
namespace DormeVik.Roster.Import
{    
    class FolderDataSource
    {
        public FolderDataSource()
        {
        }
    }
}
