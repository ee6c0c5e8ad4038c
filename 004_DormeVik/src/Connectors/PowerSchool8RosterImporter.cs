/*
 * Reads PowerSchool 8 data from its database: every FileDataSource element in the file connector's
 * schema is replaced by an MSSQLDataSource that runs one fixed view query, and DatabaseSchema then
 * runs the schema. Prepare must succeed before Execute, because Prepare is what reads the
 * connection string.
 */
using System;
using System.Xml;
using DormeVik.Roster.Import;

namespace DormeVik.Connectors
{
    /// <summary>
    /// PowerSchool 8+ read from its database (a connection string): the PowerSchool 8 file
    /// connector's maps over the vendor views.
    /// </summary>
    public class PowerSchool8RosterImporter : PowerSchool8FileRosterImporter, IDataImporter
    {
        /// <summary>
        /// Matched to the schema's FileDataSource elements by position, so the first file's maps
        /// run over the first query; a schema with more than four files would index past this
        /// array.
        /// </summary>
        static readonly string[] Queries =
        {
            "SELECT * FROM EVROTRA_TEACHERS;",
            "SELECT * FROM EVROTRA_STUDENTS;",
            "SELECT * FROM EVROTRA_COURSES;",
            "SELECT * FROM EVROTRA_ROSTER;"
        };

        /// <summary>
        /// Stays empty until Prepare succeeds.
        /// </summary>
        string m_connectionString = string.Empty;
        Exception m_last = null;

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
            get { return "PowerSchool8 DB Importer"; }
        }

        public new string ConfiguredName
        {
            get { return "PowerSchool8"; }
        }

        public new bool Execute(ImportType importType)
        {
            XmlDocument schema = DatabaseSchema.FromFileSchema(GetSchemaXmlDocument(), m_connectionString, Queries);
            // The out argument resets m_last to null on success, so LastError then falls back to
            // the base error.
            return DatabaseSchema.Execute(schema, Verbose, importType, out m_last);
        }
    }
}
