using System;
using System.Xml;
using DormeVik.Roster.Import;

namespace DormeVik.Connectors
{
    /// <summary>
    /// Runs a file connector's maps over database queries: the connectors that read an SIS
    /// database with the same layouts as its file export.
    /// </summary>
    internal static class DatabaseSchema
    {
        /// <summary>
        /// The connection string the connector's configuration file gives.
        /// </summary>
        public static string ConnectionString(string configFile)
        {
            XmlDocument config = new XmlDocument();
            config.Load(configFile);
            return config.DocumentElement.GetAttribute("ConnectionString");
        }

        /// <summary>
        /// Turns the n-th FileDataSource of the schema into an MSSQLDataSource that runs the n-th
        /// query over the connection string, keeping its maps.
        /// </summary>
        public static XmlDocument FromFileSchema(XmlDocument schema, string connectionString, string[] queries)
        {
            int i = 0;
            foreach (XmlElement file in schema.DocumentElement.SelectNodes("FileDataSource"))
            {
                XmlElement sql = schema.CreateElement("MSSQLDataSource");
                sql.SetAttribute("ConnectionString", connectionString);
                sql.SetAttribute("QueryString", queries[i++]);
                while (file.HasChildNodes)
                    sql.AppendChild(file.FirstChild);
                schema.DocumentElement.ReplaceChild(sql, file);
            }
            return schema;
        }

        /// <summary>
        /// Runs the schema as the file connectors do; on failure the error is handed back.
        /// </summary>
        public static bool Execute(XmlDocument schema, bool verbose, ImportType importType, out Exception error)
        {
            error = null;
            try
            {
                schema.DocumentElement.SetAttribute("Verbose", verbose.ToString());
                using (SchemaDataImporter importer = new SchemaDataImporter(null, true, true))
                {
                    importer.Prepare(schema);
                    if (!importer.Execute(importType))
                    {
                        error = importer.LastError;
                        return false;
                    }
                    importer.CleanUp();
                }
                return true;
            }
            catch (Exception ex)
            {
                DormeVik.Exceptions.ExceptionManager.ReportException(ex);
                error = ex;
                return false;
            }
        }
    }
}
