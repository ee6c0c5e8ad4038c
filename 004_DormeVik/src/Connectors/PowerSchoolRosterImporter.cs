/*
 * Adapts a fixed, embedded import schema to a configured folder of PowerSchool export CSV files
 * and hands the work to an ISchemaDataImporter. Prepare loads an XML configuration file and keeps
 * it in m_config. Execute then copies the embedded schema, points each data source at that folder
 * and, when the FixQuarters attribute is set, rewrites the course and schedule CSVs before
 * delegating. Prepare must succeed before Execute or Save, because both read m_config without
 * checking it. Failures are caught and stored in m_last, which callers read through LastError, and
 * each method reports them as a false return.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Data;
using DormeVik.Data.CSV;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;

using DormeVik.Roster.Import;

namespace DormeVik.Connectors
{
    /// <summary>
    /// Schema based importer for PowerSchool roster files.
    /// </summary>
    public class PowerSchoolRosterImporter : IDataImporter, IDisposable, ISchemaHolder
    {
        /// <summary>
        /// Does the real parsing and persistence. It is set once in the constructor and never
        /// replaced, so every Execute call reuses the same instance.
        /// </summary>
        private readonly ISchemaDataImporter _schemaDataImporter;

        #region Logic

        /// <summary>
        /// Initializes a new instance of the <see cref="PowerSchoolRosterImporter"/> class.
        /// </summary>
        public PowerSchoolRosterImporter(ISchemaDataImporter schemaDataImporter = null)
        {
            // A null argument gives a default SchemaDataImporter built with fixed constructor
            // arguments. The instance is disposed in Dispose even when the caller supplied it, so
            // the caller hands over ownership.
            _schemaDataImporter = schemaDataImporter ?? new SchemaDataImporter(null, true, true);
        }

        #endregion

        #region IDataImporter Members

        /// <summary>
        /// Loads the configuration file.
        /// </summary>
        /// <param name="configFile"></param>
        /// <returns></returns>
        public bool Prepare(string configFile)
        {
            try
            {
                // A fixed organization identifier is made current before the config is read. It
                // stays in effect even if the load below fails, because the override runs first.
                Organization org = new Organization("11111111-1111-1111-1111-111111111111");
                Organization.OverrideCurrentOrganization(org);

                // The path is stored before loading. A failed load still leaves cFile pointing at
                // the new file while m_config is reset to null.
                cFile = configFile;
                m_config = new XmlDocument();
                // XmlDocument.Load throws on a missing file or malformed XML. The catch below
                // turns that into a false return.
                m_config.Load(configFile);
                // XmlElement.GetAttribute returns an empty string for a missing attribute. Verbose
                // is therefore on unless the attribute is exactly "False", so "false" in lower
                // case also leaves it on.
                m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
            }
            catch (Exception ex)
            {
                // Prepare both reports the exception and records it. Save only records it.
                ExceptionManager.ReportException(ex);
                m_last = ex;
                // Clearing the config keeps later Save and Execute calls from using a half-loaded
                // document. They then fail through their own catch blocks instead.
                m_config = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Listening is not supported.
        /// </summary>
        /// <returns></returns>
        public bool StartListening()
        {
            return false;
        }

        /// <summary>
        /// Listening is not supported.
        /// </summary>
        /// <returns></returns>
        public bool StopListening()
        {
            return false;
        }

        /// <summary>
        /// Clears the loaded configuration.
        /// </summary>
        /// <returns></returns>
        public bool CleanUp()
        {
            // Only the configuration is dropped; m_verbose and m_last keep their values. After
            // this, Verbose falls back to m_verbose, and Save fails until Prepare runs again.
            m_config = null;
            cFile = string.Empty;

            return true;
        }

        /// <summary>
        /// Creates the importer configuration.
        /// </summary>
        /// <param name="configFile"></param>
        /// <param name="importerId"></param>
        /// <returns></returns>
        public bool Create(string configFile, int importerId)
        {

            // Nothing is written and the arguments are ignored; success is always reported.
            return true;
        }

        /// <summary>
        /// Saves the configuration.
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            try
            {
                // Writes the in-memory config, including any Verbose change made through the
                // setter, back to the path given to Prepare. With no prior Prepare, m_config is
                // null and the resulting exception lands in the catch.
                m_config.Save(cFile);
                return true;
            }
            catch (Exception ex)
            {
                // The error is kept for LastError but not passed to ExceptionManager, unlike in
                // Prepare and Execute.
                m_last = ex;
            }

            return false;
        }

        /// <summary>
        /// Returns the configuration control for the Roster Importer.
        /// </summary>
        /// <returns></returns>
        public RosterImporterConfigControl GetConfigurationControl()
        {
            // No configuration control is supplied, so callers must handle a null result.
            return null;
        }

        /// <summary>
        /// Last exception occured when working with the connector.
        /// </summary>
        /// <value>The last.</value>
        public Exception LastError
        {
            get
            {
                return m_last;
            }
        }

        /// <summary>
        /// TriggerType of the data.
        /// </summary>
        public TriggerType TriggerType
        {
            // Runs are scheduled only; StartListening and StopListening both return false.
            get { return TriggerType.Scheduled; }
        }

        /// <summary>
        /// SynchronizationMode for ImportType.SyncChanges.
        /// </summary>
        public SyncMode SynchronizationMode
        {
            get { return SyncMode.Organization; }
        }

        /// <summary>
        /// Allows import type of import.
        /// </summary>
        public bool AllowFullCompare
        {
            get { return true; }
        }

        /// <summary>
        /// Allows import type sync changes.
        /// </summary>
        public bool AllowChangeSet
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns name of importer.
        /// </summary>
        public string ImporterName
        {
            get { return "PowerSchool Importer"; }
        }

        /// <summary>
        /// Gets the name of the configured.
        /// </summary>
        /// <value>The name of the configured.</value>
        public string ConfiguredName
        {
            get { return "PowerSchool"; }
        }

        /// <summary>
        /// Gets the importer id.
        /// </summary>
        /// <value>The importer id.</value>
        public int ImporterId
        {
            // The same number appears as the ImporterId attribute of the embedded schema in xml.
            get { return 1151; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether verbose.
        /// </summary>
        /// <value><c>true</c> if verbose; otherwise, <c>false</c>.</value>
        public bool Verbose
        {
            get
            {
                // The loaded document wins over m_verbose while it exists. The cached flag is only
                // used before Prepare or after CleanUp.
                if (m_config != null)
                {
                    // This check is stricter than the one in Prepare. Only the exact text "True"
                    // counts, so a missing attribute reads as false here even though Prepare
                    // stored true in m_verbose.
                    if (m_config.DocumentElement.GetAttribute("Verbose") == "True")
                        return true;
                    else
                        return false;
                }
                else
                    return m_verbose;
            }
            set
            {
                // The cached flag is updated even without a config, so the value survives until
                // the next Prepare overwrites it.
                m_verbose = value;
                // bool.ToString yields "True" or "False", which are exactly the strings the getter
                // and Prepare compare against.
                if(m_config != null)
                    m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
            }
        }

        /// <summary>
        /// Runs the import using the built-in schema.
        /// </summary>
        /// <param name="importType"></param>
        /// <returns></returns>
        public bool Execute(ImportType importType)
        {
            try
            {
                bool success = true;
                // A fresh copy of the embedded schema is parsed on every run, so the path and
                // Verbose edits below never accumulate across calls.
                XmlDocument configDoc = new XmlDocument();
                configDoc.LoadXml(xml);

                // The current Verbose value, which may come from the loaded config, replaces the
                // schema's own Verbose="True".
                configDoc.DocumentElement.SetAttribute("Verbose", Verbose.ToString());

                // Each FileDataSource holds only a bare file name. Here it becomes a path under
                // the configured Folder; for example, Folder "Imports" and FilePath "EPTCH.csv"
                // give "Imports\EPTCH.csv".
                foreach (XmlElement xe in configDoc.DocumentElement.SelectNodes("FileDataSource"))
                {
                    xe.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + "\\" + xe.GetAttribute("FilePath"));
                }

                // Any non-empty FixQuarters value turns on the CSV rewrite below. An absent
                // attribute reads as an empty string and skips it.
                if (m_config.DocumentElement.GetAttribute("FixQuarters") != string.Empty)
                {
                    // The whole course file is read just to inspect its first character. If
                    // EPCRS.csv is missing, this throws and the run ends in the catch with false.
                    string text = File.ReadAllText(m_config.DocumentElement.GetAttribute("Folder") + "\\EPCRS.csv");


                    // The rewrite happens only when the course file starts with a double quote.
                    // Files that begin any other way are imported as they are.
                    if (text.StartsWith("\""))
                    {
                        CSVToDataTable cds = new CSVToDataTable();
                        DataTableToCSV dts = new DataTableToCSV();

                        Console.WriteLine("Reading Courses for Repair...");
                        // Both files are fully parsed into DataTables before any file on disk is
                        // touched. A parse failure therefore leaves the originals in place.
                        DataTable dt = cds.ParseCSVFile(m_config.DocumentElement.GetAttribute("Folder") + "\\EPCRS.csv");
                        Console.WriteLine("Reading Rosters for Repair...");
                        DataTable dtr = cds.ParseCSVFile(m_config.DocumentElement.GetAttribute("Folder") + "\\EPSCH.csv");

                        string keys = m_config.DocumentElement.GetAttribute("FixQuarters");

                        DataSet config = new DataSet();
                        config.Tables.Add(dt);
                        config.Tables.Add(dtr);

                        // Any earlier -Old backups are deleted first because File.Move throws when
                        // the destination already exists. Each run keeps only the most recent
                        // originals.
                        if (File.Exists(m_config.DocumentElement.GetAttribute("Folder") + "\\EPCRS-Old.csv"))
                            File.Delete(m_config.DocumentElement.GetAttribute("Folder") + "\\EPCRS-Old.csv");
                        if (File.Exists(m_config.DocumentElement.GetAttribute("Folder") + "\\EPSCH-Old.csv"))
                            File.Delete(m_config.DocumentElement.GetAttribute("Folder") + "\\EPSCH-Old.csv");

                        // The originals are renamed rather than overwritten, so the files as first
                        // read remain on disk as EPCRS-Old.csv and EPSCH-Old.csv.
                        File.Move(m_config.DocumentElement.GetAttribute("Folder") + "\\EPCRS.csv", m_config.DocumentElement.GetAttribute("Folder") + "\\EPCRS-Old.csv");
                        File.Move(m_config.DocumentElement.GetAttribute("Folder") + "\\EPSCH.csv", m_config.DocumentElement.GetAttribute("Folder") + "\\EPSCH-Old.csv");
                        // New EPCRS.csv and EPSCH.csv files are written from the parsed tables
                        // with a comma separator. These rewritten files, not the -Old copies, are
                        // what the schema's FilePath entries point to.
                        dts.DataTable2CSV(dt, m_config.DocumentElement.GetAttribute("Folder") + "\\EPCRS.csv", ",", false);
                        dts.DataTable2CSV(dtr, m_config.DocumentElement.GetAttribute("Folder") + "\\EPSCH.csv", ",", false);
                    }
                }

                // The delegate receives the adjusted copy, never m_config itself. The loaded
                // config supplies only Folder, FixQuarters and Verbose.
                _schemaDataImporter.Prepare(configDoc);
                // Full compare versus change-set handling is left to the delegate. This class only
                // advertises AllowFullCompare true and AllowChangeSet false.
                success = _schemaDataImporter.Execute(importType);
                if (!success)
                {
                    // On failure the delegate's error is copied so that LastError reflects it. The
                    // method returns before CleanUp, so the delegate is not cleaned up on this
                    // path.
                    m_last = _schemaDataImporter.LastError;
                    return false;
                }
                // CleanUp runs only after a successful Execute, and success is necessarily true at
                // the return.
                _schemaDataImporter.CleanUp();

                return success;
            }
            catch (Exception ex)
            {
                // Any exception from parsing the schema, the file operations or the delegate is
                // reported and stored. The method returns false instead of rethrowing.
                ExceptionManager.ReportException(ex);
                m_last = ex;
                return false;
            }
        }

        /// <summary>
        /// Cached verbose flag, set by Prepare and the setter and read by Verbose only while no
        /// config is loaded.
        /// </summary>
        private bool m_verbose;
        /// <summary>
        /// The loaded configuration document. It is non-null only between a successful Prepare and
        /// CleanUp, and Execute and Save depend on it.
        /// </summary>
        private XmlDocument m_config = null;
        /// <summary>
        /// Path of the loaded config, used by Save as the write target. CleanUp resets it to an
        /// empty string.
        /// </summary>
        private string cFile = string.Empty;
        /// <summary>
        /// Most recent error from Prepare, Save or Execute. It is never cleared, so it can describe
        /// an earlier call after a later success.
        /// </summary>
        private Exception m_last = null;

        #endregion

        #region ISchemaHolder Members

        public XmlDocument GetSchemaXmlDocument()
        {
            // A new document is built on each call, so callers may edit the result without
            // affecting xml or later Execute runs.
            var document = new XmlDocument();
            document.LoadXml(xml);
            return document;
        }

        #endregion 

        /// <summary>
        /// Embedded import schema with four file sources: EPTCH.csv for staff, EPSTU.csv for
        /// students, EPCRS.csv for courses, sections and terms, and EPSCH.csv for roster entries.
        /// Columns are zero-based indexes into each CSV row, and UniqueCompare fills its
        /// placeholders from UniqueColumns in order. For example, a course with code "MATH", campus
        /// "10" and year "5" in columns 2, 6 and 7 gets the key "MATH_10_5". Lookup entries tie
        /// later records to earlier ones: students reach staff through column 11, sections through
        /// column 0, and roster entries reach students and terms. Translate maps raw codes, such as
        /// grade "01" or "1" to 1 and "GD" to 12, with unmatched grades defaulting to 0.
        /// </summary>
        readonly string xml = @"<SchemaDataImporter ImporterName=""PowerSchool Data Importer"" ConfiguredName=""PowerSchool Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1151"" Verbose=""True"">
  <FileDataSource FilePath=""EPTCH.csv"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <StaffMember UniqueCompare=""{0}"" UniqueColumns=""1"">
      <Property Name=""LocalStaffId"">
        <Source Column=""0"" Type=""String""></Source>
      </Property>
      <Property Name=""StateStaffId"">
        <Source Column=""1"" Type=""String""></Source>
      </Property>
      <Property Name=""LastName"">
        <FixCase>
          <Source Column=""3"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""FirstName"">
        <FixCase>
          <Source Column=""2"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""ImportLastName"">
        <FixCase>
          <Source Column=""3"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""ImportFirstName"">
        <FixCase>
          <Source Column=""2"" Type=""String""></Source>
        </FixCase>
      </Property>
    </StaffMember>
  </FileDataSource>
  <FileDataSource FilePath=""EPSTU.csv"" FieldCount=""26"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <Student UniqueCompare=""{0}"" UniqueColumns=""0"" Master=""1"">
      <Property Name=""LocalStudentId"">
        <Source Column=""0"" Type=""String""></Source>
      </Property>
      <Property Name=""StateStudentId"">
        <Source Column=""1"" Type=""String""></Source>
      </Property>
      <Property Name=""GradeLevel"">
        <Enum Type=""dormevik.model.GradeLevel"">
          <Translate Type=""Int32"">
            <Source Column=""9"" Type=""String""></Source>
            <Value In=""EE"" Out=""-2"" />
            <Value In=""PK"" Out=""-1"" />
            <Value In=""KG"" Out=""0"" />
            <Value In=""01"" Out=""1"" />
            <Value In=""1"" Out=""1"" />
            <Value In=""02"" Out=""2"" />
            <Value In=""2"" Out=""2"" />
            <Value In=""03"" Out=""3"" />
            <Value In=""3"" Out=""3"" />
            <Value In=""04"" Out=""4"" />
            <Value In=""4"" Out=""4"" />
            <Value In=""05"" Out=""5"" />
            <Value In=""5"" Out=""5"" />
            <Value In=""06"" Out=""6"" />
            <Value In=""6"" Out=""6"" />
            <Value In=""07"" Out=""7"" />
            <Value In=""7"" Out=""7"" />
            <Value In=""08"" Out=""8"" />
            <Value In=""8"" Out=""8"" />
            <Value In=""09"" Out=""9"" />
            <Value In=""9"" Out=""9"" />
            <Value In=""10"" Out=""10"" />
            <Value In=""11"" Out=""11"" />
            <Value In=""12"" Out=""12"" />
            <Value In=""GD"" Out=""12"" />
            <Default Type=""String"">0</Default>
          </Translate>
        </Enum>
      </Property>
      <Property Name=""HomeRoom"">
        <Default Type=""String""></Default>
      </Property>
      <Property Name=""ProgramStatus"">
        <Property Name=""SpecialEducation"">
          <Enum Type=""dormevik.model.SpecialEducationStatus"">
            <Translate Type=""Int32"">
              <Source Column=""12"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""GT"">
          <Enum Type=""dormevik.model.GTStatus"">
            <Translate Type=""Int32"">
              <Source Column=""13"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""Section504"">
          <Enum Type=""dormevik.model.Section504Status"">
            <Translate Type=""Int32"">
              <Source Column=""14"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""AtRisk"">
          <Enum Type=""dormevik.model.AtRiskStatus"">
            <Translate Type=""Int32"">
              <Source Column=""15"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""Bilingual"">
          <Enum Type=""dormevik.model.BilingualStatus"">
            <Translate Type=""Int32"">
              <Source Column=""16"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""ESL"">
          <Enum Type=""dormevik.model.ESLStatus"">
            <Translate Type=""Int32"">
              <Source Column=""17"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""CareerTech"">
          <Enum Type=""dormevik.model.CareerTechStatus"">
            <Translate Type=""Int32"">
              <Source Column=""18"" Type=""String""></Source>
              <Value In=""0"" Out=""0"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""Title1"">
          <Enum Type=""dormevik.model.Title1Status"">
            <Translate Type=""Int32"">
              <Source Column=""19"" Type=""String""></Source>
              <Value In=""6"" Out=""6"" />
              <Value In=""7"" Out=""7"" />
              <Value In=""8"" Out=""8"" />
              <Value In=""9"" Out=""9"" />
              <Value In=""0"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""LEP"">
          <Enum Type=""dormevik.model.LEPStatus"">
            <Translate Type=""Int32"">
              <Source Column=""20"" Type=""String""></Source>
              <Value In=""N"" Out=""0"" />
              <Value In=""C"" Out=""1"" />
              <Value In=""F"" Out=""2"" />
              <Value In=""S"" Out=""3"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
              <Value In=""4"" Out=""4"" />
              <Value In=""5"" Out=""5"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""EconomicDisadvantage"">
          <Enum Type=""dormevik.model.EconomicDisadvantageStatus"">
            <Translate Type=""Int32"">
              <Source Column=""21"" Type=""String""></Source>
              <Value In=""00"" Out=""0"" />
              <Value In=""01"" Out=""1"" />
              <Value In=""02"" Out=""2"" />
              <Value In=""0"" Out=""0"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""98"" Out=""98"" />
              <Value In=""99"" Out=""98"" />
               <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""RTIStatus"">
          <Enum Type=""dormevik.model.RTIStatus"">
            <Translate Type=""Int32"">
              <Source Column=""22"" Type=""String""></Source>
              <Value In=""no"" Out=""0"" />
              <Value In=""yes"" Out=""4"" />
              <Value In=""NO"" Out=""0"" />
              <Value In=""YES"" Out=""4"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""Y"" Out=""4"" />
              <Value In=""n"" Out=""0"" />
              <Value In=""y"" Out=""4"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""MigrantStatus""> 
         <Enum Type=""dormevik.model.MigrantStatus"">
             <Translate Type=""Int32"">
              <Source Column=""24"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""y"" Out=""1"" />
              <Value In=""YES"" Out=""1"" />
              <Value In=""yes"" Out=""1"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""n"" Out=""0"" />
              <Value In=""NO"" Out=""0"" />
              <Value In=""no"" Out=""0"" />
              <Value In=""0"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""HomelessStatus""> 
         <Enum Type=""dormevik.model.HomelessStatus"">
             <Translate Type=""Int32"">
              <Source Column=""25"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""y"" Out=""1"" />
              <Value In=""YES"" Out=""1"" />
              <Value In=""yes"" Out=""1"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""n"" Out=""0"" />
              <Value In=""NO"" Out=""0"" />
              <Value In=""no"" Out=""0"" />
              <Value In=""0"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
      </Property>
      <Property Name=""Demographics"">
        <Property Name=""Ethnicity"">
          <Enum Type=""dormevik.model.Ethnicity"">
            <Translate Type=""Int32"">
              <Source Column=""7"" Type=""String""></Source>
              <Value In=""1"" Out=""9"" If=""V:23:0"" />
              <Value In=""2"" Out=""1"" If=""V:23:0"" />
              <Value In=""3"" Out=""2"" If=""V:23:0"" />
              <Value In=""4"" Out=""10"" If=""V:23:0"" />
              <Value In=""5"" Out=""12"" If=""V:23:0"" />
              <Value In="""" Out=""0"" If=""V:23:0"" />
              <Value In=""0"" Out=""0"" If=""V:23:0"" />
              <Default Type=""Int32"">0</Default>
              <Default Type=""Int32"" If=""L:7:1"">14</Default>
              <Default Type=""Int32"" If=""V:23:1"">8</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""Gender"">
          <Enum Type=""dormevik.model.Gender"">
            <Translate Type=""Int32"">
              <Source Column=""6"" Type=""String""></Source>
              <Value In=""M"" Out=""0"" />
              <Value In=""F"" Out=""1"" />
              <Value In="""" Out=""2"" />
            </Translate>
          </Enum>
        </Property>
        <Property Name=""BirthDate"">
          <Translate Type=""DateTime"">
            <Source Column=""8"" Type=""DateTime""></Source>
          </Translate>
        </Property>
      </Property>
      <Property Name=""FirstName"">
        <FixCase>
          <Source Column=""2"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""MiddleName"">
        <FixCase>
          <Source Column=""3"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""LastName"">
        <FixCase>
          <Source Column=""4"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""Suffix"">
          <Source Column=""5"" Type=""String""></Source>
      </Property>
      <Property Name=""Campus"">
        <Campus>
          <Source Column=""10"" Type=""String""></Source>
        </Campus>
      </Property>
      <Property Name=""AdvisorId"">
          <Lookup Type=""StaffMember"" UniqueColumns=""11""></Lookup>
      </Property>
      <Property Name=""Username"">
        <Source Column=""0"" Type=""String""></Source>
      </Property>
    </Student>
  </FileDataSource>
  <FileDataSource FilePath=""EPCRS.csv"" FieldCount=""9"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <Course UniqueCompare=""{0}_{1}_{2}"" UniqueColumns=""2,6,7"" Master=""1""  SkipDuplicate=""True"">
      <Property Name=""CourseTitle"">
        <Source Column=""1"" Type=""String""></Source>
      </Property>
      <Property Name=""LocalCourseCode"">
        <Source Column=""2"" Type=""String""></Source>
      </Property>
      <Property Name=""StateCourseCode"">
        <Default Type=""String""></Default>
      </Property>
      <Property Name=""TermType"">
        <Enum Type=""dormevik.model.CourseType"">
            <Translate Type=""Int32"">
              <Source Column=""8"" Type=""String""></Source>
              <Value In=""0"" Out=""0"" />
              <Value In=""1"" Out=""4"" />
              <Value In=""2"" Out=""5"" />
              <Value In=""3"" Out=""1"" />
              <Value In="""" Out=""0"" />
            </Translate>
        </Enum>
      </Property>
      <Property Name=""Campus"">
        <Campus>
          <Source Column=""6"" Type=""String""></Source>
        </Campus>
      </Property>
      <Property Name=""SchoolYearId"">
        <Source Column=""7"" Type=""Int32""></Source>
      </Property>
    </Course>
    <Section UniqueCompare=""{0}_{1}_{2}_{3}"" UniqueColumns=""2,3,6,7"" Master=""2"" SkipDuplicate=""True"">
      <Property Name=""LocalCode"">
        <Source Column=""3"" Type=""String""></Source>
      </Property>
      <Property Name=""StateCode"">
        <Default Type=""String""></Default>
      </Property>
      <Property Name=""StaffId"">
        <Lookup Type=""StaffMember"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""CourseId"">
        <Master Position=""1""/>
      </Property>
      <Property Name=""PeriodStart"">
	    <Source Column=""5"" Type=""String""></Source>
      </Property>
      <Property Name=""PeriodEnd"">
	    <Source Column=""5"" Type=""String""></Source>
      </Property>
    </Section>
    <Term UniqueCompare=""{0}_{1}_{2}_{3}_{4}"" If=""V:4:0,V:4:1"" UniqueColumns=""2,3,6,7,&quot;1&quot;"">
      <Property Name=""TermNumber"">
        <Default Type=""Int32"">1</Default>
      </Property>
      <Property Name=""CourseId"">
        <Master Position=""1""/>
      </Property>
      <Property Name=""SectionId"">
        <Master Position=""2""/>
      </Property>
    </Term>
    <Term UniqueCompare=""{0}_{1}_{2}_{3}_{4}"" If=""V:4:0,V:4:2"" UniqueColumns=""2,3,6,7,&quot;2&quot;"">
      <Property Name=""TermNumber"">
        <Default Type=""Int32"">2</Default>
      </Property>
      <Property Name=""CourseId"">
        <Master Position=""1""/>
      </Property>
      <Property Name=""SectionId"">
        <Master Position=""2""/>
      </Property>
    </Term>
  </FileDataSource>
  <FileDataSource FilePath=""EPSCH.csv"" FieldCount=""6"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}_{5}"" UniqueColumns=""0,1,2,4,5,3"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,3""></Lookup>
      </Property>
    </RosterEntry>
  </FileDataSource>
</SchemaDataImporter>";
        public void Dispose()
        {
            // Disposes the delegate whether it was created here or passed into the constructor.
            // The constructor's fallback means the field is never null at this point.
            _schemaDataImporter?.Dispose();
        }
    }
}
