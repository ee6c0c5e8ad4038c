using DormeVik.Management;
using DormeVik.Roster.Import;

namespace DormeVik.Connectors
{
    /// <summary>
    /// Chancery 2: the Chancery file layout, with the roster keys in the roster database rebuilt
    /// once per organization (Chancery2DAL.RepairRosters) before the import.
    /// </summary>
    public class Chancery2RosterImporter : ChanceryRosterImporter, IDataImporter
    {
        public Chancery2RosterImporter()
            : base(null)
        {
        }

        public new string ImporterName
        {
            get { return "Chancery2 Importer"; }
        }

        public new string ConfiguredName
        {
            get { return "Chancery2"; }
        }

        public new bool Execute(ImportType importType)
        {
            if (!bool.Parse(ConfigurationManager.GetOrganizationVariable("Chancery2Repaired", Organization.CurrentOrganization, "false")))
            {
                using (Chancery2DAL sql = new Chancery2DAL())
                {
                    sql.RepairRosters();
                    ConfigurationManager.SetOrganizationVariable("Chancery2Repaired", Organization.CurrentOrganization, "true");
                }
            }
            return base.Execute(importType);
        }
    }
}
