using System;
using System.Linq;
using System.Xml;
using DormeVik.Roster.Import;

namespace DormeVik.Connectors
{
    /// <summary>
    /// eSchoolPlus read from its database (a connection string): the PentamationNETASP file
    /// connector's maps over the four queries of the eSchoolPlus database connector, which return
    /// the same layouts as the ASP files.
    /// </summary>
    public class PentamationNETRosterImporter : PentamationNETASPRosterImporter, IDataImporter
    {
        string m_connectionString = string.Empty;
        Exception m_last = null;

        public PentamationNETRosterImporter(ISchemaDataImporter schemaDataImporter = null)
            : base(schemaDataImporter)
        {
        }

        public new bool Prepare(string configFile)
        {
            if (!base.Prepare(configFile))
                return false;
            m_connectionString = DatabaseSchema.ConnectionString(configFile);
            return true;
        }

        public new Exception LastError
        {
            get { return m_last ?? base.LastError; }
        }

        public new string ImporterName
        {
            get { return "Pentamation.NET Importer"; }
        }

        public new string ConfiguredName
        {
            get { return "PentamationNET"; }
        }

        public new bool Execute(ImportType importType)
        {
            string[] queries = new EschoolPlusRosterImporter().GetSchemaXmlDocument().DocumentElement
                .SelectNodes("MSSQLDataSource").Cast<XmlElement>().Select(e => e.GetAttribute("QueryString")).ToArray();
            XmlDocument schema = DatabaseSchema.FromFileSchema(GetSchemaXmlDocument(), m_connectionString, queries);
            return DatabaseSchema.Execute(schema, Verbose, importType, out m_last);
        }
    }
}
