/*
 * Carries an object's type, SIS id, current hash and database id together.
 */
namespace DormeVik.Roster.Import
{
    public struct DataSyncHash
    {
        public string ObjectType;
        public string SisId;
        public int CurrentHash;
        public int DBId;
    }
}
