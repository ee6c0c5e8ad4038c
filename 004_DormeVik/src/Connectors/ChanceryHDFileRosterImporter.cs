/*
 * Imports staff, students, courses and roster entries from four pipe-delimited text files by
 * running SchemaDataImporter over an XML schema held in the xml field. Prepare loads a
 * configuration XML file, whose root element supplies the Folder and Verbose attributes. Execute
 * then parses a fresh copy of the embedded schema, points each file entry at that folder, picks a
 * quote character from each file's first line, and hands the edited schema to SchemaDataImporter.
 * Prepare must succeed first, since Execute reads Folder from m_config. Errors are kept for
 * LastError rather than thrown.
 */
using System;
using System.Xml;
using System.IO;

using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;
using DormeVik.Roster.Import;


namespace DormeVik.Connectors
{
    /// <summary>
    /// Everything but the configuration document and its path is fixed for this type: names, id,
    /// trigger, sync mode and the schema text are constants.
    /// </summary>
    public class ChanceryHDFileRosterImporter : IDataImporter, IDisposable,ISchemaHolder
    {
        /// <summary>
        /// Configuration loaded by Prepare. It is null before Prepare, after a failed Prepare and
        /// after CleanUp. Verbose and Execute read it, and Save writes it back to cFile.
        /// </summary>
        private XmlDocument m_config = null;
        /// <summary>
        /// Path given to Prepare, which Save later writes to. It is set before loading, so it keeps
        /// the path even when Prepare fails, until CleanUp clears it.
        /// </summary>
        private string cFile = string.Empty;
        /// <summary>
        /// Most recent exception from Prepare, Save or Execute, or the inner importer's error
        /// copied by Execute. A later success does not clear it.
        /// </summary>
        private Exception m_last = null;
        /// <summary>
        /// Fallback verbosity. The Verbose getter returns it only while m_config is null, for
        /// example after CleanUp.
        /// </summary>
        private bool m_verbose = false;

        /// <summary>
        /// Returns false when the file is missing or is not well-formed XML. The error is reported,
        /// stored in m_last, and m_config is left null.
        /// </summary>
        public bool Prepare(string configFile)
        {
            try
            {
                cFile = configFile;
                m_config = new XmlDocument();
                m_config.Load(configFile);
                // Verbose is on unless the attribute is exactly "False". A missing attribute gives
                // an empty string, so it counts as on here. While m_config is loaded, the getter
                // reads the attribute itself, so this value is used only once m_config is null
                // again.
                m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
                return true;
            }
            catch (Exception e)
            {
                ExceptionManager.ReportException(e);
                m_last = e;
                m_config = null;
                return false;
            }
        }

        /// <summary>
        /// Always returns false. There is no listening mode, which matches TriggerType being
        /// Scheduled.
        /// </summary>
        public bool StartListening()
        {
            return false;
        }

        /// <summary>
        /// Always returns false, like StartListening.
        /// </summary>
        public bool StopListening()
        {
            return false;
        }

        /// <summary>
        /// Drops the configuration and its path but keeps m_verbose and m_last. After this, Save
        /// and Execute fail inside their try blocks and return false.
        /// </summary>
        public bool CleanUp()
        {
            m_config = null;
            cFile = "";
            return true;
        }

        /// <summary>
        /// Ignores both arguments and writes nothing. It always reports success.
        /// </summary>
        public bool Create(string configFile, int importerId)
        {
            return true;
        }

        /// <summary>
        /// Writes m_config, including any change made through the Verbose setter, back to the file
        /// Prepare loaded. On failure, such as after CleanUp when m_config is null, it only records
        /// m_last. Unlike Prepare and Execute, it does not call ExceptionManager.
        /// </summary>
        public bool Save()
        {
            try
            {
                m_config.Save(cFile);
                return true;
            }
            catch (Exception e)
            {
                m_last = e;
            }
            return false;
        }

        /// <summary>
        /// Returns null, so there is no configuration control for this importer.
        /// </summary>
        public RosterImporterConfigControl GetConfigurationControl()
        {
            return null;
        }

        /// <summary>
        /// Exposes m_last. It is null until an operation fails.
        /// </summary>
        public Exception LastError
        {
            get
            {
                return m_last;
            }
        }

        /// <summary>
        /// Constant: runs are scheduled rather than started by listening.
        /// </summary>
        public TriggerType TriggerType
        {
            get
            {
                return TriggerType.Scheduled;
            }
        }

        /// <summary>
        /// Constant sync mode, Organization.
        /// </summary>
        public SyncMode SynchronizationMode
        {
            get
            {
                return SyncMode.Organization;
            }
        }

        /// <summary>
        /// Matches AllowFullCompare="True" on the embedded schema's root element.
        /// </summary>
        public bool AllowFullCompare
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Matches AllowChangeSet="False" on the embedded schema's root element.
        /// </summary>
        public bool AllowChangeSet
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Differs from the ImporterName attribute in the embedded schema. The schema passed to
        /// SchemaDataImporter keeps its own names.
        /// </summary>
        public string ImporterName
        {
            get
            {
                return "ChanceryHD File Importer";
            }
        }

        /// <summary>
        /// Also differs from the schema's ConfiguredName attribute, which reads "ChanceryHD File
        /// Data Importer".
        /// </summary>
        public string ConfiguredName
        {
            get
            {
                return "ChanceryHDFile";
            }
        }

        public int ImporterId
        {
            get
            {
                // Same value as the ImporterId attribute on the embedded schema's root element.
                return 1081;
            }
        }

        /// <summary>
        /// While m_config is loaded, it returns true only for the exact, case-sensitive string
        /// "True", so "true" or a missing attribute gives false. Otherwise it returns m_verbose.
        /// </summary>
        public bool Verbose
        {
            get
            {
                if (m_config != null)
                {
                    if (m_config.DocumentElement.GetAttribute("Verbose") == "True")
                        return true;
                    else
                        return false;
                }
                else
                    return m_verbose;
            }
            // Updates both the field and the loaded document. The document change reaches disk
            // only when Save is called. bool.ToString yields "True" or "False", which are the
            // exact strings the getter and Prepare test for.
            set
            {
                m_verbose = value;
                if (m_config != null)
                    m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
            }
        }

        #region Prep Execution

        /// <summary>
        /// Parses the schema, rewrites each FileDataSource's path and quote, then runs one
        /// SchemaDataImporter over the result. Any exception, including a null m_config when
        /// Prepare was skipped or failed, is reported and returns false. Every file is read during
        /// the path pass, before any import starts, so a missing file stops the run before anything
        /// is imported.
        /// </summary>
        public bool Execute(ImportType importType)
        {
            try
            {
                bool result = false;
                // A new parse on every call keeps the edits below out of the xml string.
                // GetSchemaXmlDocument therefore always sees bare file names.
                XmlDocument e = new XmlDocument();
                e.LoadXml(xml);
                // Replaces the schema's built-in Verbose="True" with this importer's current
                // setting, so the configuration file controls the inner importer's verbosity.
                e.DocumentElement.SetAttribute("Verbose", this.Verbose.ToString());
                // Matches only direct children of the root. The embedded schema has four, in
                // order: teachers, students, courses, roster.
                foreach (XmlElement el in e.DocumentElement.SelectNodes("FileDataSource"))
                {
                    // The configured Folder is prefixed onto the bare file name from the embedded
                    // schema. This edits the freshly parsed copy in e, so repeated runs never
                    // stack the prefix, and m_config is left untouched. Example: Folder
                    // "C:\\Roster" gives "C:\\Roster\\EVROTRA_TEACHERS.TXT".
                    el.SetAttribute("FilePath", this.m_config.DocumentElement.GetAttribute("Folder") + "\\" + el.GetAttribute("FilePath"));
                    // Loads the whole file only to inspect its first line. If the file under
                    // Folder is missing, this throws and Execute returns false through the catch.
                    string[] lines = System.IO.File.ReadAllLines(el.GetAttribute("FilePath"));
                    // An empty file keeps the schema's default double-quote setting.
                    if (lines.Length > 0)
                    {
                        // Only the first line is checked. If it does not start with a double
                        // quote, the quote character becomes a single quote. For example,
                        // "\"T01\"|..." keeps the double quote, while "T01|..." gets a single
                        // quote. An empty first line makes Substring throw, so Execute returns
                        // false.
                        if (lines[0].Substring(0, 1) != "\"")
                        {
                            el.SetAttribute("Quote", "'");
                        }
                    }
                }
                // The using block disposes the inner importer on every path, including the early
                // return on failure.
                using (SchemaDataImporter di = new SchemaDataImporter(null, true, true))
                {
                    // Receives the edited copy, with folder-prefixed paths, adjusted quotes and
                    // the current Verbose value.
                    di.Prepare(e);
                    result = di.Execute(importType);
                    // The return happens inside using, so the inner importer is still disposed,
                    // but its CleanUp is skipped. The caller sees the inner error through
                    // LastError.
                    if (!result)
                    {
                        this.m_last = di.LastError;
                        return false;
                    }
                    // Reached only after a successful Execute.
                    di.CleanUp();
                }
                return result;
            }
            catch (Exception e)
            {
                // Covers failures from XML parsing, file reads and the inner importer's own
                // exceptions. Each one is reported and stored in m_last.
                ExceptionManager.ReportException(e);
                this.m_last = e;
                return false;
            }
        }

        /// <summary>
        /// Returns the schema exactly as embedded, with bare file names, Verbose="True" and
        /// double-quote settings. None of the changes Execute makes are applied. Each call builds a
        /// new document, so callers can edit it without affecting later runs.
        /// </summary>
        public XmlDocument GetSchemaXmlDocument()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }
        #endregion

        /// <summary>
        /// Nothing is held that needs releasing. The config document is dropped by CleanUp, not
        /// here.
        /// </summary>
        public void Dispose()
        {
        }

        #region Strings
        /// <summary>
        /// Pipe-delimited layout of the four input files, each with its field count and MM/dd/yyyy
        /// dates. Column numbers start at 0. Courses map to Course, Section and four Term elements,
        /// and roster lines map to four RosterEntry elements. Each Term and RosterEntry copy
        /// carries a literal term number from 1 to 4 among its UniqueColumns and its own If list of
        /// term codes. Every Lookup refers to a type defined in an earlier file: Student and
        /// Section look up StaffMember, and RosterEntry looks up Student and Term.
        /// </summary>
        string xml = @"<SchemaDataImporter ImporterName=""ChanceryHD File Data Importer"" ConfiguredName=""ChanceryHD File Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1081"" Verbose=""True"">
  <FileDataSource FilePath=""EVROTRA_TEACHERS.TXT"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"" Delimiter=""|"">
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
  <FileDataSource FilePath=""EVROTRA_STUDENTS.TXT"" FieldCount=""23"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"" Delimiter=""|"">
    <Student UniqueCompare=""{0}"" UniqueColumns=""0"" Master=""1"">
      <Property Name=""LocalStudentId"">
        <Source Column=""0"" Type=""String""></Source>
      </Property>
      <Property Name=""Username"">
        <Source Column=""0"" Type=""String""></Source>
      </Property>
      <Property Name=""StateStudentId"">
        <Source Column=""1"" Type=""String""></Source>
      </Property>
      <Property Name=""FirstName"">
        <FixCase>
          <Source Column=""3"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""MiddleName"">
        <FixCase>
          <Source Column=""4"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""LastName"">
        <FixCase>
          <Source Column=""2"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""HomeRoom"">
        <Default Type=""String""></Default>
      </Property>
      <Property Name=""Demographics"">
        <Property Name=""Gender"">
          <Enum Type=""dormevik.model.Gender"">
            <Translate Type=""Int32"">
              <Source Column=""5"" Type=""String""></Source>
              <Value In=""M"" Out=""0"" />
              <Value In=""F"" Out=""1"" />
              <Value In="""" Out=""2"" />
            </Translate>
          </Enum>
        </Property>
        <Property Name=""Ethnicity"">
          <Enum Type=""dormevik.model.Ethnicity"">
            <Translate Type=""Int32"">
              <Source Column=""6"" Type=""String""></Source>
              <Value In=""A"" Out=""1"" />
              <Value In=""B"" Out=""2"" />
              <Value In=""H"" Out=""8"" />
              <Value In=""I"" Out=""9"" />
              <Value In=""P"" Out=""10"" />
              <Value In=""W"" Out=""12"" />
              <Value In=""M"" Out=""14"" />
              <Value In=""N/A"" Out=""0"" />              
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""BirthDate"">
          <Translate Type=""DateTime"">
            <Source Column=""8"" Type=""DateTime""></Source>
          </Translate>
        </Property>
      </Property>
      <Property Name=""GradeLevel"">
        <Enum Type=""dormevik.model.GradeLevel"">
          <Translate Type=""Int32"">
            <Source Column=""7"" Type=""String""></Source>
            <Value In=""EE"" Out=""-2"" />
            <Value In=""PK"" Out=""-1"" />
            <Value In=""K"" Out=""0"" />
            <Value In=""KA"" Out=""0"" />
            <Value In=""KP"" Out=""0"" />
            <Value In=""KG"" Out=""0"" />
            <Value In=""KN"" Out=""0"" />
            <Value In=""1"" Out=""1"" />
            <Value In=""2"" Out=""2"" />
            <Value In=""3"" Out=""3"" />
            <Value In=""4"" Out=""4"" />
            <Value In=""5"" Out=""5"" />
            <Value In=""6"" Out=""6"" />
            <Value In=""7"" Out=""7"" />
            <Value In=""8"" Out=""8"" />
            <Value In=""9"" Out=""9"" />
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
            <Value In=""11"" Out=""11"" />
            <Value In=""12"" Out=""12"" />
            <Value In=""GD"" Out=""12"" />
            <Default Type=""String"">0</Default>
          </Translate>
        </Enum>
      </Property>
      <Property Name=""Campus"">
        <Campus>
          <Source Column=""9"" Type=""String""></Source>
        </Campus>
      </Property>
      <Property Name=""AdvisorId"">
        <Lookup Type=""StaffMember"" UniqueColumns=""10""></Lookup>
      </Property>
      <Property Name=""ProgramStatus"">
        <Property Name=""SpecialEducation"">
          <Enum Type=""dormevik.model.SpecialEducationStatus"">
            <Translate Type=""Int32"">
              <Source Column=""11"" Type=""String""></Source>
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
              <Source Column=""12"" Type=""String""></Source>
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
              <Source Column=""13"" Type=""String""></Source>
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
              <Source Column=""14"" Type=""String""></Source>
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
              <Source Column=""17"" Type=""String""></Source>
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
              <Source Column=""16"" Type=""String""></Source>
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
              <Source Column=""18"" Type=""String""></Source>
              <Value In=""0"" Out=""0"" />
              <Value In=""Y"" Out=""1"" />
              <Value In=""YU"" Out=""1"" />
              <Value In=""YN"" Out=""1"" />
              <Value In=""YD"" Out=""1"" />
              <Value In=""YW"" Out=""1"" />
              <Value In=""Y1"" Out=""1"" />
              <Value In=""Y2"" Out=""1"" />
              <Value In=""YE"" Out=""1"" />
              <Value In=""YH"" Out=""1"" />
              <Value In=""YZ"" Out=""1"" />
              <Value In=""YQ"" Out=""1"" />
              <Value In=""1"" Out=""2"" />
              <Value In=""2"" Out=""3"" />
              <Value In=""3"" Out=""4"" />
              <Value In=""4"" Out=""5"" />
              <Value In=""D"" Out=""0"" />
              <Value In=""F"" Out=""0"" />
              <Value In=""IA"" Out=""1"" />
              <Value In=""IL"" Out=""1"" />
              <Value In=""IC"" Out=""1"" />
              <Value In=""IQ"" Out=""1"" />
              <Value In=""IS"" Out=""1"" />
              <Value In=""IM"" Out=""1"" />
              <Value In=""NH"" Out=""0"" />
              <Value In=""NM"" Out=""0"" />
              <Value In=""Q"" Out=""0"" />
              <Value In=""W"" Out=""1"" />              
              <Value In=""YR"" Out=""1"" />
              <Value In="" "" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""Section504"">
          <Enum Type=""dormevik.model.Section504Status"">
            <Translate Type=""Int32"">
              <Source Column=""19"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""EconomicDisadvantage"">
          <Enum Type=""dormevik.model.EconomicDisadvantageStatus"">
            <Translate Type=""Int32"">
              <Source Column=""20"" Type=""String""></Source>
              <Value In=""00"" Out=""0"" />
              <Value In=""01"" Out=""1"" />
              <Value In=""02"" Out=""2"" />
              <Value In=""09"" Out=""9"" />              
              <Value In=""98"" Out=""98"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""MigrantStatus""> 
         <Enum Type=""dormevik.model.MigrantStatus"">
             <Translate Type=""Int32"">
              <Source Column=""21"" Type=""String""></Source>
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
              <Source Column=""22"" Type=""String""></Source>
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
    </Student>
  </FileDataSource >
  <FileDataSource FilePath=""EVROTRA_COURSES.TXT"" FieldCount=""9"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"" Delimiter=""|"">
    <Course UniqueCompare=""{0}_{1}_{2}"" UniqueColumns=""2,5,7"" Master=""1""  SkipDuplicate=""True"">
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
              <Source Column=""6"" Type=""String""></Source>
              <Value In=""FY"" Out=""0"" />
              <Value In=""S1"" Out=""4"" />
              <Value In=""S2"" Out=""5"" />
              <Value In=""S3"" Out=""12"" />
              <Value In=""FYT"" Out=""0"" />
              <Value In=""Q1"" Out=""18"" />
              <Value In=""Q2"" Out=""19"" />
              <Value In=""Q3"" Out=""20"" />
              <Value In=""Q4"" Out=""21"" />   
              <Value In=""Q12"" Out=""4"" />   
              <Value In=""Q34"" Out=""5"" />   
              <Value In=""1"" Out=""4"" />
              <Value In=""2"" Out=""5"" />
              <Value In="""" Out=""0"" />
            </Translate>
        </Enum>
      </Property>
      <Property Name=""Campus"">
        <Campus>
          <Source Column=""5"" Type=""String""></Source>
        </Campus>
      </Property>
      <Property Name=""SchoolYearId"">
        <Source Column=""7"" Type=""Int32""></Source>
      </Property>
    </Course>
    <Section UniqueCompare=""{0}_{1}_{2}_{3}"" UniqueColumns=""2,3,5,7"" Master=""2"" SkipDuplicate=""True"">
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
	    <Source Column=""4"" Type=""String""></Source>
      </Property>
      <Property Name=""PeriodEnd"">
	    <Source Column=""4"" Type=""String""></Source>
      </Property>
    </Section>
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" UniqueColumns=""2,3,5,7,&quot;1&quot;"" If=""V:6:FY,V:6:S1,V:6:FYT,V:6:Q1,V:6:1"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" UniqueColumns=""2,3,5,7,&quot;2&quot;"" If=""V:6:FY,V:6:S2,V:6:FYT,V:6:Q2,V:6:2"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" UniqueColumns=""2,3,5,7,&quot;3&quot;"" If=""V:6:FYT,V:6:Q3,V:6:S3"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" UniqueColumns=""2,3,5,7,&quot;4&quot;"" If=""V:6:FYT,V:6:Q4"">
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
  <FileDataSource FilePath=""EVROTRA_ROSTER.TXT"" FieldCount=""6"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"" Delimiter=""|"">
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" UniqueColumns=""0,1,2,4,5,&quot;1&quot;"" If=""V:3:FY,V:3:S1,V:3:FYT,V:3:Q1,V:3:1"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;1&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" UniqueColumns=""0,1,2,4,5,&quot;2&quot;"" If=""V:3:FY,V:3:S2,V:3:FYT,V:3:Q2,V:3:2"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;2&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" UniqueColumns=""0,1,2,4,5,&quot;3&quot;"" If=""V:3:FYT,V:3:Q3,V:3:S3"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;3&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" UniqueColumns=""0,1,2,4,5,&quot;4&quot;"" If=""V:3:FYT,V:3:Q4"">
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
