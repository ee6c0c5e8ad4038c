/*
 * Connects a set of delimited text exports to the shared schema data importer, so that staff,
 * students, courses and roster entries are imported from one fixed XML mapping embedded in the
 * class. Prepare loads an XML configuration file and must run before Execute or Save, because both
 * read m_config, which gives the Folder and Verbose settings. Execute builds a fresh copy of the
 * embedded mapping and points each file source at the configured folder. It switches the quote
 * character for files that do not begin with a double quote, then hands the document to the
 * injected or default ISchemaDataImporter. Failures from Prepare, Save and Execute are all kept in
 * m_last and exposed through LastError, while CleanUp drops the loaded configuration again.
 */
using System;
using System.IO;
using System.Xml;

using DormeVik.Roster.Import;

namespace DormeVik.Connectors
{
    /// <summary>
    /// Summary description for WebSmartJR3RosterImporter.
    /// </summary>
    public class WebSmartJR3RosterImporter : IDataImporter, IDisposable , ISchemaHolder 
    {
        /// <summary>
        /// Does the actual parsing and comparing; this class only prepares its input document,
        /// forwards Execute, and disposes it in Dispose whether it was injected or created here.
        /// </summary>
        private readonly ISchemaDataImporter _schemaDataImporter;
        /// <summary>
        /// Fallback verbose flag, read by the Verbose getter only while m_config is null, that is
        /// before Prepare succeeds, after it fails, or after CleanUp.
        /// </summary>
        private bool m_verbose;
        /// <summary>
        /// Loaded configuration document; null until Prepare succeeds and again after a failed
        /// Prepare or CleanUp, which makes Verbose fall back to m_verbose.
        /// </summary>
        private XmlDocument m_config = null;
        /// <summary>
        /// Path of the configuration file passed to Prepare; Save writes m_config back to this same
        /// path.
        /// </summary>
        private string cFile = String.Empty;
        /// <summary>
        /// Most recent exception from Prepare, Save or Execute; it is only overwritten by later
        /// failures and never cleared on success.
        /// </summary>
        private Exception m_last = null;

        /// <summary>
        /// Default constructor
        /// </summary>
        public WebSmartJR3RosterImporter(ISchemaDataImporter schemaDataImporter = null)
        {
            // When no importer is supplied, a default SchemaDataImporter is built here, so the
            // field is set in every case and Execute can call it without a null check.
            _schemaDataImporter = schemaDataImporter ?? new SchemaDataImporter(null, true, true);
        }

        #region Implementation of IDataImporter

        /// <summary>
        /// Prepares the importer.
        /// </summary>
        /// <param name="configFile"></param>
        /// <returns></returns>
        public bool Prepare(string configFile)
        {
            // Any failure in the steps below, including a missing or malformed configuration file,
            // is turned into a false return rather than thrown to the caller.
            try
            {
                // A fixed organization id is built and made current before the configuration is
                // loaded, so the override stays in effect even when loading later fails.
                Organization org = new Organization("11111111-1111-1111-1111-111111111111");
                Organization.OverrideCurrentOrganization(org);

                // The path is stored before Load so that Save later writes back to the same file;
                // on failure cFile keeps this path while m_config is reset.
                this.cFile = configFile;
                this.m_config = new XmlDocument();
                // XmlDocument.Load throws for a missing file or malformed XML, which lands in the
                // catch block below.
                this.m_config.Load(configFile);
                // GetAttribute returns an empty string for a missing attribute, so anything except
                // exactly "False" (for example no attribute, "false" or "True") leaves m_verbose
                // true.
                this.m_verbose = (this.m_config.DocumentElement.GetAttribute("Verbose") != "False");
            }
            catch (Exception ex)
            {
                // Unlike Save, Prepare reports the exception through the shared ExceptionManager
                // as well as keeping it for LastError.
                DormeVik.Exceptions.ExceptionManager.ReportException(ex);
                this.m_last = ex;
                // Resetting m_config means no half-loaded document is used; Verbose then reads
                // m_verbose instead of the document.
                this.m_config = null;
                return false;
            }
            // Reached only when the organization override, the load and the Verbose read all
            // completed.
            return true;
        }

        /// <summary>
        /// Tells the importer to start listening for changes to handle.
        /// </summary>
        /// <returns></returns>
        public bool StartListening()
        {
            // No listening is started; work happens only when Execute is called, matching the
            // Scheduled TriggerType below.
            return false;
        }

        /// <summary>
        /// Tells the importer to stop listening for changes to handle.
        /// </summary>
        /// <returns></returns>
        public bool StopListening()
        {
            // Nothing is started by StartListening, so there is nothing to stop and false is
            // returned.
            return false;
        }

        /// <summary>
        /// Cleans up the importer
        /// </summary>
        /// <returns></returns>
        public bool CleanUp()
        {
            // Dropping the configuration makes Verbose fall back to m_verbose; Prepare has to be
            // called again before Execute or Save can use the Folder and Verbose settings.
            this.m_config = null;
            // Clearing the path as well means a Save after CleanUp has no file to write to and
            // ends in the catch branch.
            this.cFile = String.Empty;
            // The schema data importer is not cleaned up or disposed here; Execute cleans it after
            // a successful run and Dispose releases it.
            return true;
        }

        /// <summary>
        /// Creates a new defaulted import configuration.
        /// </summary>
        /// <param name="configFile"></param>
        /// <param name="importerId"></param>
        /// <returns></returns>
        public bool Create(string configFile, int importerId)
        {
            // No configuration file is written and importerId is not used; the call only reports
            // success.
            return true;
        }

        /// <summary>
        /// Saves the configuration file when changes are made.
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // Writes the current m_config, including any Verbose change made through the setter,
            // back to the path given to Prepare.
            try
            {
                // If Prepare has not succeeded or CleanUp has run, m_config is null or cFile is
                // empty; the resulting exception is caught below.
                this.m_config.Save(this.cFile);
                return true;
            }
            catch (Exception ex)
            {
                // The error is only stored for LastError; unlike Prepare and Execute, it is not
                // passed to ExceptionManager.
                this.m_last = ex;
            }
            // Reached only from the catch branch, because the success path already returned true.
            return false;
        }

        /// <summary>
        /// Gets the configuration control.
        /// </summary>
        /// <returns></returns>
        public RosterImporterConfigControl GetConfigurationControl()
        {
            // There is no configuration UI for this importer; callers receive null.
            return null;
        }

        /// <summary>
        /// Gets the Last operating error.
        /// </summary>
        public Exception LastError
        {
            get
            {
                // Holds whatever failed last: an exception thrown in Prepare, Save or Execute, or
                // the LastError copied from the schema data importer after a failed run.
                return this.m_last;
            }
        }

        /// <summary>
        /// Gets the trigger type.
        /// </summary>
        public TriggerType TriggerType
        {
            get
            {
                // Fixed as Scheduled; the importer runs when Execute is called, never from
                // StartListening.
                return TriggerType.Scheduled;
            }
        }

        /// <summary>
        /// Returns the synchronization mode.
        /// </summary>
        public SyncMode SynchronizationMode
        {
            get
            {
                // Fixed synchronization mode for every instance of this importer.
                return SyncMode.Organization;
            }
        }

        /// <summary>
        /// Gets whether this importer allows full compares. A change set compare is often
        /// less accurate because it never deletes anything.
        /// </summary>
        public bool AllowFullCompare
        {
            get
            {
                // Matches the AllowFullCompare="True" attribute on the root of the embedded
                // mapping.
                return true;
            }
        }

        /// <summary>
        /// Gets whether this importer allows change set compares.
        /// </summary>
        public bool AllowChangeSet
        {
            get
            {
                // Matches the AllowChangeSet="False" attribute on the root of the embedded
                // mapping.
                return false;
            }
        }

        /// <summary>
        /// Gets the name of the data importer.
        /// </summary>
        public string ImporterName
        {
            get
            {
                // Display name of the connector; the embedded mapping carries its own, different
                // ImporterName for the schema data importer.
                return "WebSmartJR3 Importer";
            }
        }
    
        /// <summary>
        /// Gets the unique name that has been assigned to this particular instance of this
        /// importer. There can be multiple instances of the same importer.
        /// </summary>
        public string ConfiguredName
        {
            get
            {
                // Fixed string shared by every instance, rather than a per-configuration name.
                return "WebSmartJR3";
            }
        }

        /// <summary>
        /// Gets the importer ID of the class.
        /// </summary>
        public int ImporterId
        {
            get
            {
                // Same value as the ImporterId attribute on the root of the embedded mapping.
                return 1018;
            }
        }

        /// <summary>
        /// Enables verbose actions for the importer.
        /// </summary>
        public bool Verbose
        {
            // The configuration document, when loaded, wins over m_verbose, so a value set before
            // Prepare is replaced by the file's setting once Prepare succeeds.
            get
            {
                if (this.m_config != null)
                {
                    // Only the exact string "True" counts here; a missing attribute reads as an
                    // empty string and gives false, even though Prepare treated the same file as
                    // verbose.
                    if (this.m_config.DocumentElement.GetAttribute("Verbose") == "True")
                        return true;
                    // Any other attribute value, such as "False", "true" or an empty string, reads
                    // as not verbose.
                    return false;
                }
                else
                    return this.m_verbose;
            }
            // Setting updates both places, so the value holds before Prepare and is also written
            // into the document that Save persists.
            set
            {
                // Kept in m_verbose too, so the value still applies if m_config is later cleared
                // by CleanUp or a failed Prepare.
                this.m_verbose = value;
                // bool.ToString yields "True" or "False", exactly the strings the getter and
                // Prepare compare against.
                if (this.m_config != null)
                    this.m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
            }
        }

        /// <summary>
        /// Executes the data importer by calling the Schema Importer
        /// </summary>
        /// <returns></returns>
        public bool Execute(ImportType importType)
        {
            // Any exception in preparing, reading files or running the schema importer is
            // reported, stored and turned into a false return.
            try
            {

                // Always overwritten by the schema importer's result before it is returned.
                bool rc = true;

                // Load
                XmlDocument xdoc = new XmlDocument();
                // A new document is parsed from the embedded mapping on every run, so the path and
                // quote edits below never build up across runs or leak into GetSchemaXmlDocument.
                xdoc.LoadXml(this.xml);
                // Replaces the embedded Verbose="True" with the current setting, which comes from
                // the configuration file whenever one is loaded.
                xdoc.DocumentElement.SetAttribute("Verbose", this.Verbose.ToString());

                // Visits each FileDataSource child of the root; the embedded mapping has four, for
                // teachers, students, courses and roster.
                foreach (XmlElement fd in xdoc.DocumentElement.SelectNodes("FileDataSource"))
                {
                    // Joins the configured Folder and the relative file name with a backslash, for
                    // example Folder "C:\Imports" and "teachers.txt" give
                    // "C:\Imports\teachers.txt"; this reads m_config, so Prepare must have
                    // succeeded first.
                    fd.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + "\\" + fd.GetAttribute("FilePath"));
                    // Reads the entire file only to look at its first line; a missing file throws,
                    // which aborts the whole run through the catch block before the schema
                    // importer is called.
                    string[] text = System.IO.File.ReadAllLines(fd.GetAttribute("FilePath"));

                    // An empty file keeps the default double-quote setting from the embedded
                    // mapping.
                    if (text.Length > 0)
                    {
                        // Only the first line is checked: a file whose first line is 1001,Smith
                        // switches to single quotes, while one starting with "1001" keeps the
                        // double quote.
                        if (!text[0].StartsWith("\""))
                        {
                            /// then it is a non-standard data file that has a comma in the field causing problems
                            /// so we need to switch the quote to a different character
                            fd.SetAttribute("Quote", "'");
                        }
                    }
                }

                // Feed it to the schema data importer core class to execute.
                _schemaDataImporter.Prepare(xdoc);

                // The rewritten document was handed over through Prepare just above; this call
                // does the actual import with the requested ImportType.
                rc = _schemaDataImporter.Execute(importType);
                // On failure the schema importer's own error is kept for LastError, and its
                // CleanUp is skipped.
                if (!rc)
                {
                    // Copies the schema importer's error, so LastError shows the underlying cause
                    // rather than a generic failure.
                    this.m_last = _schemaDataImporter.LastError;
                    return false;
                                    
                }

                // Runs only after a successful Execute, releasing whatever the schema importer
                // loaded for this run.
                _schemaDataImporter.CleanUp();
                
                // rc is true here, since the false case already returned above.
                return rc;
            }
            catch (Exception ex)
            {
                // Catches failures from this method and from calls it makes into the schema
                // importer, for example a missing data file or a null m_config.
                DormeVik.Exceptions.ExceptionManager.ReportException(ex);
                // Stored so LastError shows why Execute returned false.
                this.m_last = ex;
            }
            // Reached only through the catch block.
            return false;
        }
        #endregion

        #region Implementation of ISchemaHolder

        /// <summary>
        /// Gets the schema XmlDocument.
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetSchemaXmlDocument()
        {
            // Parses a new document on each call, so callers can modify the result without
            // affecting the embedded string or later Execute runs.
            XmlDocument schema = new XmlDocument();
            schema.LoadXml(this.xml);
            // The returned document is the unmodified mapping: relative FilePath values, default
            // quote characters and Verbose="True", none of the edits Execute applies.
            return schema;
        }

        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Cleans up resources
        /// </summary>
        public void Dispose()
        {
            // Disposes whichever schema importer the constructor stored, including one passed in
            // by the caller.
            _schemaDataImporter?.Dispose();
        }

        #endregion

        #region Schema Data

        /// <summary>
        /// Embedded import mapping with four FileDataSource blocks: teachers.txt feeds StaffMember,
        /// students.txt feeds Student, courses.txt feeds Course, Section and four Term elements,
        /// and roster.txt feeds four RosterEntry elements. FilePath values are relative and Quote
        /// defaults to a double quote; Execute rewrites both on a per-run copy. Student columns run
        /// from 0 to 24, matching FieldCount 25. Section takes CourseId from the element marked
        /// Master 1, and Term takes both CourseId and SectionId from the Master elements.
        /// RosterEntry looks up Student and Term by their unique columns. The quoted "1" to "4"
        /// entries in UniqueColumns line up with each Term's TermNumber default.
        /// </summary>
        private readonly string xml =
            @"<SchemaDataImporter ImporterName=""WebSmartJR3 Data Importer"" ConfiguredName=""WebSmartJR3 Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1018"" Verbose=""True"">
  <FileDataSource FilePath=""teachers.txt"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""M/d/yyyy"">
    <StaffMember UniqueCompare=""{0}"" UniqueColumns=""1"">
      <Property Name=""LocalStaffId"">
        <Source Column=""1"" Type=""String""></Source>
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
  <FileDataSource FilePath=""students.txt"" FieldCount=""25"" Quote=""&quot;"" DateFormat=""M/d/yyyy"">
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
            <Value In=""02"" Out=""2"" />
            <Value In=""03"" Out=""3"" />
            <Value In=""04"" Out=""4"" />
            <Value In=""05"" Out=""5"" />
            <Value In=""06"" Out=""6"" />
            <Value In=""07"" Out=""7"" />
            <Value In=""08"" Out=""8"" />
            <Value In=""09"" Out=""9"" />
            <Value In=""10"" Out=""10"" />
            <Value In=""1"" Out=""1"" />
            <Value In=""2"" Out=""2"" />
            <Value In=""3"" Out=""3"" />
            <Value In=""4"" Out=""4"" />
            <Value In=""5"" Out=""5"" />
            <Value In=""6"" Out=""6"" />
            <Value In=""7"" Out=""7"" />
            <Value In=""8"" Out=""8"" />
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
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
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
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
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
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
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
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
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
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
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
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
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
              <Value In=""0"" Out=""0"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
			  <Value In=""4"" Out=""4"" />
              <Value In=""5"" Out=""5"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""C"" Out=""1"" />
              <Value In=""F"" Out=""2"" />
              <Value In=""S"" Out=""3"" />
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
              <Value In=""99"" Out=""9"" />
              <Value In=""98"" Out=""98"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""MigrantStatus""> 
         <Enum Type=""dormevik.model.MigrantStatus"">
             <Translate Type=""Int32"">
              <Source Column=""23"" Type=""String""></Source>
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
              <Source Column=""24"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""y"" Out=""1"" />
              <Value In=""YES"" Out=""1"" />
              <Value In=""yes"" Out=""1"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""1"" />
              <Value In=""3"" Out=""1"" />
              <Value In=""4"" Out=""1"" />
              <Value In=""5"" Out=""1"" />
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
              <Value In=""H"" Out=""8"" If=""V:22:N"" />
              <Value In=""B"" Out=""2"" If=""V:22:N"" />
              <Value In=""W"" Out=""12"" If=""V:22:N"" />
              <Value In=""I"" Out=""9"" If=""V:22:N"" />
              <Value In=""P"" Out=""10"" If=""V:22:N"" />
              <Value In=""A"" Out=""1"" If=""V:22:N"" />
              <Value In="""" Out=""0"" If=""V:22:N"" />
              <Value In=""0"" Out=""0"" If=""V:22:N"" />
              <Default Type=""Int32"">0</Default>
              <Default Type=""Int32"" If=""L:7:1"">14</Default>
              <Default Type=""Int32"" If=""V:22:Y"">8</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""Gender"">
          <Enum Type=""dormevik.model.Gender"">
            <Translate Type=""Int32"">
              <Source Column=""6"" Type=""String""></Source>
              <Value In=""M"" Out=""0"" />
              <Value In=""F"" Out=""1"" />
              <Default Type=""Int32"">2</Default>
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
  <FileDataSource FilePath=""courses.txt"" FieldCount=""9"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <Course UniqueCompare=""{0}{1}{2}"" UniqueColumns=""2,6,7"" Master=""1""  SkipDuplicate=""True"">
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
              <Value In=""A"" Out=""1"" />
              <Value In=""B"" Out=""1"" />
              <Value In=""C"" Out=""1"" />
              <Value In=""D"" Out=""1"" />
              <Value In=""E"" Out=""1"" />
              <Value In=""F"" Out=""0"" />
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
    <Section UniqueCompare=""{0}{1}{2}{3}"" UniqueColumns=""2,3,6,7"" Master=""2"" SkipDuplicate=""True"">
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" If=""V:4:1"" UniqueColumns=""2,3,6,7,&quot;1&quot;"">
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" If=""V:4:2"" UniqueColumns=""2,3,6,7,&quot;2&quot;"">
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" If=""V:4:3"" UniqueColumns=""2,3,6,7,&quot;3&quot;"">
      <Property Name=""TermNumber"">
        <Default Type=""Int32"">3</Default>
      </Property>
      <Property Name=""CourseId"">
        <Master Position=""1""/>
      </Property>
      <Property Name=""SectionId"">
        <Master Position=""2""/>
      </Property>
    </Term>
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" If=""V:4:4"" UniqueColumns=""2,3,6,7,&quot;4&quot;"">
      <Property Name=""TermNumber"">
        <Default Type=""Int32"">4</Default>
      </Property>
      <Property Name=""CourseId"">
        <Master Position=""1""/>
      </Property>
      <Property Name=""SectionId"">
        <Master Position=""2""/>
      </Property>
    </Term>
  </FileDataSource>
  <FileDataSource FilePath=""roster.txt"" FieldCount=""6"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <RosterEntry UniqueCompare=""{0}{1}{2}{3}{4}{5}"" If=""V:3:0,V:3:3,V:3:1"" UniqueColumns=""0,1,2,4,5,&quot;1&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;1&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}{1}{2}{3}{4}{5}"" If=""V:3:0,V:3:3,V:3:2"" UniqueColumns=""0,1,2,4,5,&quot;2&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;2&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}{1}{2}{3}{4}{5}"" If=""V:3:3"" UniqueColumns=""0,1,2,4,5,&quot;3&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;3&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}{1}{2}{3}{4}{5}"" If=""V:3:4"" UniqueColumns=""0,1,2,4,5,&quot;4&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;4&quot;""></Lookup>
      </Property>
    </RosterEntry>
  </FileDataSource>
</SchemaDataImporter>";
        #endregion
    }
}
