/*
 * Imports Skyward roster exports by handing an embedded XML schema to a schema-driven importer.
 * Prepare loads an XML config file whose root attributes (Verbose, Folder, FixQuarters) steer
 * later runs. Execute reads that config, so Prepare has to run first. Execute copies the embedded
 * schema and points each file source at the configured folder. It can also run a one-time database
 * repair and a rewrite of the course and roster files, and then prepares and runs the
 * ISchemaDataImporter and copies its error on failure. Failures are caught and kept in m_last for
 * LastError, not thrown to the caller.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Data;
using DormeVik.Data;
using DormeVik.Roster.Import;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;
using DormeVik.Management;
using DormeVik.Data.CSV;
using DormeVik.Connectors;
using DormeVik;
namespace DormeVik.Connectors
{
    /// <summary>
    /// Seven of the nine properties return constants, so the names, importer id, trigger and sync
    /// mode are fixed in code and not read from the config file.
    /// </summary>
    public class SkywardRosterImporter : IDataImporter, IDisposable, ISchemaHolder
    {
        #region Constructor
        /// <summary>
        /// A caller may inject the schema importer; when null, a default SchemaDataImporter is
        /// built. Either way Dispose disposes it, so this class takes ownership of an injected
        /// instance.
        /// </summary>
        public SkywardRosterImporter(ISchemaDataImporter schemaDataImporter = null)
        {
            _schemaDataImporter = schemaDataImporter ?? new SchemaDataImporter(null, true, true);
        }
        #endregion
        #region Methods
        #region Public Methods

        /// <summary>
        /// Returns false and records the exception in LastError when the config file cannot be
        /// loaded, so callers must check the result before calling Execute.
        /// </summary>
        public bool Prepare(string configFile)
        {
            try
            {
                // The organization override runs before the config load and is not undone if the
                // load fails. Organization.CurrentOrganization, which Execute later reads and
                // writes flags on, therefore refers to this fixed organization from here on.
                Organization org = new Organization("11111111-1111-1111-1111-111111111111");
                Organization.OverrideCurrentOrganization(org);
                // The path is kept so that Save writes back to the same file.
                cFile = configFile;
                m_config = new XmlDocument();
                m_config.Load(configFile);
                // Only the exact string "False" turns verbose output off; a missing attribute or
                // any other value leaves m_verbose true.
                m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
            }
            catch (Exception exc)
            {
                // Nulling the config on failure makes the Verbose getter fall back to m_verbose.
                // Execute would then fail on its first config read, and that failure is caught and
                // reported.
                ExceptionManager.ReportException(exc);
                m_last = exc;
                m_config = null;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Listening is not supported, which fits the fixed scheduled trigger; both listen methods
        /// always return false.
        /// </summary>
        public bool StartListening()
        {
            return false;
        }
        public bool StopListening()
        {
            return false;
        }
        /// <summary>
        /// After CleanUp, Save and Execute need a fresh Prepare, because both read m_config.
        /// Verbose falls back to the cached m_verbose value.
        /// </summary>
        public bool CleanUp()
        {
            m_config = null;
            cFile = string.Empty;
            return true;
        }
        /// <summary>
        /// Does nothing and ignores both arguments; reports success so callers can proceed.
        /// </summary>
        public bool Create(string configFile, int importerId)
        {
            return true;
        }
        /// <summary>
        /// Writes the config back, including any Verbose change made through the setter. Unlike
        /// Prepare, a failure here is only stored in m_last and not passed to ExceptionManager.
        /// </summary>
        public bool Save()
        {
            try
            {
                m_config.Save(cFile);
            }
            catch (Exception exc)
            {
                m_last = exc;
                return false;
            }
            return true;
        }
        /// <summary>
        /// No configuration control is offered, so callers get null.
        /// </summary>
        public RosterImporterConfigControl GetConfigurationControl()
        {
            return null;
        }
        #endregion
        #endregion
        #region Properties
        /// <summary>
        /// Consulted only while no config document is loaded; otherwise the Verbose getter reads
        /// the attribute directly.
        /// </summary>
        private bool m_verbose;
        private ISchemaDataImporter _schemaDataImporter;

        /// <summary>
        /// Loaded by Prepare and cleared by CleanUp or a failed Prepare; Execute, Save and Verbose
        /// all depend on its state.
        /// </summary>
        private XmlDocument m_config = null;
        private string cFile = string.Empty;
        /// <summary>
        /// Set on each failure and never reset by a later successful call, so it can still hold an
        /// older error.
        /// </summary>
        private Exception m_last = null;
        public Exception LastError
        {
            get
            {
                return m_last;
            }
        }
        public TriggerType TriggerType
        {
            get
            {
                return TriggerType.Scheduled;
            }
        }
        public SyncMode SynchronizationMode
        {
            get
            {
                return SyncMode.Organization;
            }
        }
        public bool AllowFullCompare
        {
            get
            {
                return true;
            }
        }
        public bool AllowChangeSet
        {
            get
            {
                return false;
            }
        }
        public string ImporterName
        {
            get
            {
                return "Skyward Importer";
            }
        }
        public string ConfiguredName
        {
            get
            {
                return "Skyward";
            }
        }
        public int ImporterId
        {
            get
            {
                // Matches the ImporterId attribute on the root of the embedded schema below.
                return 1003;
            }
        }

        /// <summary>
        /// The schema declares four CSV sources with fixed names, which Execute later prefixes with
        /// the configured folder: staff (EPTCH), students (EPSTU), courses with sections and terms
        /// (EPCRS), and roster entries (EPSCH). Translate maps raw column text to enum integers,
        /// and unlisted values fall to Default; for example, grade "01" and "1" both give 1, "GD"
        /// gives 12, and an unknown code gives 0. Lookup fields join across sources by key. A
        /// roster row finds its Term from five roster columns (1,2,4,5,3), matched against Term
        /// keys built from five course-file columns (2,3,6,7,4).
        /// </summary>
        private string xml = @"<SchemaDataImporter ImporterName=""Skyward Data Importer"" ConfiguredName=""Skyward Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1003"" Verbose=""True"">
  <FileDataSource FilePath=""EPTCH.csv"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <StaffMember UniqueCompare=""{0}"" UniqueColumns=""0"">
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
  <FileDataSource FilePath=""EPSTU.csv"" FieldCount=""28"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
              <Value In=""4"" Out=""0"" />
              <Value In=""5"" Out=""5"" />
              <Value In=""E"" Out=""51"" />
              <Value In=""6"" Out=""6"" />
              <Value In=""7"" Out=""7"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
              <Value In=""Y"" Out=""4"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""0"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""MigrantStatus""> 
         <Enum Type=""dormevik.model.MigrantStatus"">
             <Translate Type=""Int32"">
              <Source Column=""26"" Type=""String""></Source>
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
              <Source Column=""27"" Type=""String""></Source>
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
              <Value In=""-----"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Value In=""na"" Out=""0"" />
              <Value In=""NA"" Out=""0"" />
              <Value In=""1----"" Out=""9"" If=""V:25:No"" />
              <Value In=""-2---"" Out=""1"" If=""V:25:No"" />
              <Value In=""--3--"" Out=""2"" If=""V:25:No"" />
              <Value In=""---4-"" Out=""10"" If=""V:25:No"" />
              <Value In=""----5"" Out=""12"" If=""V:25:No"" />
              <Default Type=""Int32"">0</Default>
              <Default Type=""Int32"" If=""LS:7:6"">14</Default>
              <Default Type=""Int32"" If=""V:25:Yes"">8</Default>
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
        <Property Name=""EnrollmentDate"">
          <Translate Type=""DateTime"">
            <Source Column=""23"" Type=""DateTime""></Source>
          </Translate>
        </Property>
        <Property Name=""YearsInUSSchools"">
          <Translate>
            <Source Column=""24"" Type=""Int32""></Source>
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
      </Property>"
+@"
    </Student>
  </FileDataSource>
  <FileDataSource FilePath=""EPCRS.csv"" FieldCount=""10"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
              <Value In=""Y"" Out=""0"" />
              <Value In=""1"" Out=""4"" />
              <Value In=""2"" Out=""5"" />
              <Value In=""3"" Out=""1"" />
              <Value In=""S"" Out=""1"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">1</Default>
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
      <Property Name=""AdvisorId"">
        <Lookup Type=""StaffMember"" UniqueColumns=""9""></Lookup>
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}_{4}"" UniqueColumns=""2,3,6,7,4"">
      <Property Name=""TermNumber"">
        <Source Column=""4"" Type=""Int32""></Source>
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
        #endregion

        #region IDataImport Members

        /// <summary>
        /// With a config loaded, only the exact attribute value "True" counts. A missing attribute
        /// therefore reads false here, even though Prepare set m_verbose to true for it.
        /// </summary>
        public bool Verbose
        {
            get
            {
                if (m_config != null)
                {
                    if (m_config.DocumentElement.GetAttribute("Verbose") == "True") return true;
                    else return false;
                }
                else return m_verbose;
            }
            set
            {
                m_verbose = value;
                // bool.ToString writes "True" or "False", which both this getter and Prepare read
                // back correctly; the change reaches disk only through Save.
                if (m_config != null) m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
            }
        }

        #endregion

        #region IDataImport Members


        /// <summary>
        /// Needs a successful Prepare first. Without it, the first m_config dereference throws, the
        /// catch reports it, and the method returns false.
        /// </summary>
        public bool Execute(ImportType importType)
        {
            try
            {
                bool retVal = true;
                // The schema is parsed fresh on every run, so the folder prefixes added below
                // never build up on the stored xml string across repeated executions.
                XmlDocument schemaDocument = new XmlDocument();
                schemaDocument.LoadXml(xml);
                // Carries the current Verbose setting into the schema root, replacing its
                // hard-coded "True".
                schemaDocument.DocumentElement.SetAttribute("Verbose",Verbose.ToString());

                foreach (XmlElement file in schemaDocument.DocumentElement.SelectNodes("FileDataSource"))
                {
                    // Each source path becomes Folder plus a backslash plus the file name, so
                    // Folder "Imports" turns "EPTCH.csv" into "Imports\EPTCH.csv".
                    file.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + @"\" + file.GetAttribute("FilePath"));
                }
                // The flag defaults to "false", so the database roster repair runs on the first
                // execution for the organization. bool.Parse throws on any value other than true
                // or false, and the catch below turns that into a false result.
                if (!bool.Parse(ConfigurationManager.GetOrganizationVariable("SkywardRepaired", Organization.CurrentOrganization, "false")))
                {
                    using (SkywardDAL sql = new SkywardDAL())
                    {
                        sql.RepairRosters();
                        // The flag is stored only after RepairRosters returns without throwing, so
                        // a failed repair is attempted again on the next run.
                        ConfigurationManager.SetOrganizationVariable("SkywardRepaired", Organization.CurrentOrganization, "true");
                    }
                }
                // The file repair runs only when FixQuarters holds a value, and it also requires
                // the course file to begin with a double quote.
                if (m_config.DocumentElement.GetAttribute("FixQuarters") != string.Empty)
                {
                    string contents = File.ReadAllText(m_config.DocumentElement.GetAttribute("Folder") + @"\EPCRS.csv");
                    if (contents.StartsWith("\""))
                    {
                        CSVToDataTable converter = new CSVToDataTable();
                        DataTableToCSV writer = new DataTableToCSV();
                        Console.WriteLine("Reading Courses for Repair...");
                        // Both files are parsed before any file is moved, so a parse failure
                        // leaves the originals untouched.
                        DataTable courses = converter.ParseCSVFile(m_config.DocumentElement.GetAttribute("Folder") + @"\EPCRS.csv");
                        Console.WriteLine("Reading Rosters for Repair...");
                        DataTable rosters = converter.ParseCSVFile(m_config.DocumentElement.GetAttribute("Folder") + @"\EPSCH.csv");
                        // The attribute is a comma list; empty entries are dropped, so "1,,3"
                        // passes the two values "1" and "3" to RepairFiles.
                        string fixQuarters = m_config.DocumentElement.GetAttribute("FixQuarters");
                        DataSet input = new DataSet();
                        input.Tables.Add(courses);
                        input.Tables.Add(rosters);
                        DataSet output;
                        using (SkywardDAL sql = new SkywardDAL())
                            output = sql.RepairFiles(input, fixQuarters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                        // Earlier backups are deleted first because File.Move throws when the
                        // destination already exists.
                        if (File.Exists(m_config.DocumentElement.GetAttribute("Folder") + @"\EPCRS-Old.csv")) File.Delete(m_config.DocumentElement.GetAttribute("Folder") + @"\EPCRS-Old.csv");
                        if (File.Exists(m_config.DocumentElement.GetAttribute("Folder") + @"\EPSCH-Old.csv")) File.Delete(m_config.DocumentElement.GetAttribute("Folder") + @"\EPSCH-Old.csv");
                        // The originals are kept as -Old files before the repaired versions are
                        // written under the original names that the schema expects.
                        File.Move(m_config.DocumentElement.GetAttribute("Folder") + @"\EPCRS.csv", m_config.DocumentElement.GetAttribute("Folder") + @"\EPCRS-Old.csv");
                        File.Move(m_config.DocumentElement.GetAttribute("Folder") + @"\EPSCH.csv", m_config.DocumentElement.GetAttribute("Folder") + @"\EPSCH-Old.csv");
                        Console.WriteLine("Writing Repaired Courses...");
                        // The output tables are written by position: table 0 becomes the course
                        // file and table 1 the roster file, matching the order in which they were
                        // added to the input set.
                        writer.DataTable2CSV(output.Tables[0], m_config.DocumentElement.GetAttribute("Folder") + @"\EPCRS.csv", ",", false);
                        Console.WriteLine("Writing Repaired Rosters...");
                        writer.DataTable2CSV(output.Tables[1], m_config.DocumentElement.GetAttribute("Folder") + @"\EPSCH.csv", ",", false);
                    }
                }
                // The schema importer is prepared with the folder-adjusted copy, not with the
                // stored xml string.
                _schemaDataImporter.Prepare(schemaDocument);

                retVal = _schemaDataImporter.Execute(importType);
                // On failure the inner importer's error is copied into LastError and the method
                // returns before CleanUp, so the inner importer is left uncleaned.
                if (!retVal)
                {
                    m_last = _schemaDataImporter.LastError;
                    return false;
                }
                _schemaDataImporter.CleanUp();
                return retVal;
            }
            catch (Exception ex)
            {
                // Any exception from loading, repairing or importing ends up here, is reported and
                // recorded, and is converted into a false result.
                ExceptionManager.ReportException(ex);
                m_last = ex;
                return false;
            }
        }

        #endregion

        #region ISchemaHolder
        /// <summary>
        /// Returns a new parse of the embedded schema each time, with bare file names and the
        /// hard-coded Verbose value, because Execute changes only its own copy.
        /// </summary>
        public XmlDocument GetSchemaXmlDocument()
        {
            var retVal = new XmlDocument();
            retVal.LoadXml(xml);
            return retVal;
        }
        #endregion
        #region Dispose
        public void Dispose()
        {
            // Disposes the schema importer, whether it was injected or created by the constructor.
            _schemaDataImporter?.Dispose();
        }
        #endregion
    }
}
