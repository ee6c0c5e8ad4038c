/*
 * Imports roster data from four delimited text files by filling in a built-in XML schema template
 * and handing it to a schema-driven importer. Prepare loads a configuration XML file and overrides
 * the current organization. The configuration's root attributes supply the data folder, an
 * optional teacher key column list and the verbose flag. Execute copies the template and prefixes
 * each file path with the configured folder. It applies the verbose and teacher settings, then
 * runs the inner importer's Prepare, Execute and CleanUp in that order. The loaded configuration
 * document is state shared by Prepare, Verbose, Save, Execute and CleanUp, so Save and Execute
 * need a successful Prepare first.
 */
using System;
using System.Linq;
using System.Data.Linq;
using System.Xml;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;
using DormeVik.Roster.Import;
using DormeVik.Data;
using DormeVik.Management;
using System.Windows.Forms;

namespace DormeVik.Connectors
{
    /// <summary>
    /// Presents the EDP text-file feed as an IDataImporter. It holds the configuration, answers
    /// fixed capability properties and delegates the import run to an ISchemaDataImporter fed with
    /// the filled-in schema.
    /// </summary>
    public class EDPRosterImporter : IDataImporter, IDisposable, ISchemaHolder
    {
        /// <summary>
        /// Inner importer used by every Execute call. The constructor creates one when the caller
        /// supplies none, so this field is non-null afterwards. Dispose disposes it whether it was
        /// supplied or created here.
        /// </summary>
        private readonly ISchemaDataImporter _schemaDataImporter;

        /// <summary>
        /// Passing an instance replaces the SchemaDataImporter built below, so the rest of the
        /// class works the same with either.
        /// </summary>
        public EDPRosterImporter(ISchemaDataImporter schemaDataImporter = null)
        {
            _schemaDataImporter = schemaDataImporter ?? new SchemaDataImporter(null, true, true);
        }

        /// <summary>
        /// Verbose value taken at Prepare time. The Verbose getter returns it only while m_config
        /// is null, such as after a failed Prepare or after CleanUp.
        /// </summary>
        private bool m_verbose;
        /// <summary>
        /// Loaded configuration document. It is null before Prepare, after a failed Prepare and
        /// after CleanUp, and in that state Save and Execute return false.
        /// </summary>
        private XmlDocument m_config = null;
        /// <summary>
        /// Path the configuration came from, which Save writes back to. It is assigned before
        /// loading, so it keeps the path even when Load throws.
        /// </summary>
        private string cFile = string.Empty;

        public bool Prepare(string configFile)
        {
            try
            {
                // The fixed organization identifier is installed before the configuration is read,
                // so the override stays in place even if loading then fails.
                Organization o = new Organization("11111111-1111-1111-1111-111111111111");
                Organization.OverrideCurrentOrganization(o);

                cFile = configFile;
                m_config = new XmlDocument();
                // Load throws on a missing file or malformed XML. The catch below then clears
                // m_config, so later calls see no configuration.
                m_config.Load(configFile);
                // GetAttribute returns an empty string for a missing attribute. Anything other
                // than the exact text False, including no attribute at all, therefore yields true
                // here.
                m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
            }
            catch (Exception e)
            {
                // The failure is both reported and kept in LastError, and the caller gets false
                // instead of an exception.
                ExceptionManager.ReportException(e);
                m_last = e;
                m_config = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The importer declares a scheduled trigger, and both listening calls return false without
        /// doing anything.
        /// </summary>
        public bool StartListening() { return false; }

        public bool StopListening() { return false; }

        /// <summary>
        /// Drops the configuration and its path. The inner importer is not touched and stays usable
        /// until Dispose.
        /// </summary>
        public bool CleanUp()
        {
            m_config = null;
            cFile = string.Empty;
            return true;
        }

        /// <summary>
        /// Returns true without reading either argument or creating anything.
        /// </summary>
        public bool Create(string configFile, int importerId)
        {
            return true;
        }

        /// <summary>
        /// Writes the in-memory configuration back to the path given to Prepare, including any
        /// change made through the Verbose setter.
        /// </summary>
        public bool Save()
        {
            try
            {
                // With no configuration loaded this throws, so Save returns false with the
                // exception in LastError. Unlike Prepare, the error is not passed to
                // ExceptionManager.
                m_config.Save(cFile);
                return true;
            }
            catch (Exception ex)
            {
                m_last = ex;
            }
            return false;
        }

        /// <summary>
        /// No configuration control is provided; callers receive null.
        /// </summary>
        public RosterImporterConfigControl GetConfigurationControl()
        {
            return null;
        }

        /// <summary>
        /// Holds the most recent exception from Prepare, Save or Execute, or the inner importer's
        /// LastError after a failed run. It is never reset, so a later successful call leaves an
        /// older error in place.
        /// </summary>
        private Exception m_last = null;
        public Exception LastError
        {
            get { return m_last; }
        }

        /// <summary>
        /// The capability values below are constants. ImporterId 1010 matches the ImporterId
        /// attribute in the schema template.
        /// </summary>
        public TriggerType TriggerType
        {
            get { return TriggerType.Scheduled; }
        }

        public SyncMode SynchronizationMode
        {
            get { return SyncMode.Organization; }
        }

        public bool AllowFullCompare
        {
            get { return true; }
        }

        public bool AllowChangeSet
        {
            get { return false; }
        }

        public string ImporterName
        {
            get { return "EDP Importer"; }
        }

        public string ConfiguredName
        {
            get { return "EDP"; }
        }

        public int ImporterId
        {
            get { return 1010; }
        }

        public bool Verbose
        {
            get
            {
                // While a configuration is loaded, only the exact text True counts as true. For
                // example, a root with no Verbose attribute makes Prepare store true in m_verbose,
                // yet this getter returns false until m_config is cleared.
                if (m_config != null)
                {
                    if (m_config.DocumentElement.GetAttribute("Verbose") == "True") return true;
                    else return false;
                }
                else return m_verbose;
            }
            // Updates both the fallback field and the loaded document. bool.ToString writes True
            // or False, which the getter reads back exactly, and the change reaches disk only
            // through Save.
            set
            {
                m_verbose = value;
                if (m_config != null) m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
            }
        }

        /// <summary>
        /// Schema template with four FileDataSource sections for teachers, students, courses and
        /// sections, and rosters, whose FilePath values are bare file names. The string itself is
        /// never modified, because Execute and GetSchemaXmlDocument each parse a fresh copy.
        /// Execute replaces its Verbose attribute and may replace the StaffMember UniqueColumns
        /// from the configuration. Later sections refer back to earlier ones through Lookup and
        /// Master elements; for example, roster entries look up Student and Term records defined by
        /// the earlier files.
        /// </summary>
        private string xml = @"<SchemaDataImporter ImporterName=""EDP Data Importer"" ConfiguredName=""EDP Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1010"" Verbose=""True"">
  <FileDataSource FilePath=""Teachers.txt"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  <FileDataSource FilePath=""Students.txt"" FieldCount=""25"" Quote=""&quot;"" DateFormat=""M/d/yyyy h:mm:ss"">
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
              <Value In=""1"" Out=""1"" />
              <Value In=""0"" Out=""0"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""0"" Out=""0"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""0"" Out=""0"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""0"" Out=""0"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""0"" Out=""0"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""0"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""CareerTech"">
          <Enum Type=""dormevik.model.CareerTechStatus"">
            <Translate Type=""Int32"">
              <Source Column=""19"" Type=""String""></Source>
              <Value In=""0"" Out=""0"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
              <Value In="""" Out=""0"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""Y"" Out=""1"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""Title1"">
          <Enum Type=""dormevik.model.Title1Status"">
            <Translate Type=""Int32"">
              <Source Column=""20"" Type=""String""></Source>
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
              <Source Column=""21"" Type=""String""></Source>
              <Value In=""N"" Out=""0"" />
              <Value In=""Y"" Out=""1"" />
              <Value In=""C"" Out=""1"" />
              <Value In=""F"" Out=""2"" />
              <Value In=""S"" Out=""3"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
              <Value In=""4"" Out=""4"" />
              <Value In=""5"" Out=""5"" />
              <Value In="""" Out=""0"" />
              <Value In=""0"" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""EconomicDisadvantage"">
          <Enum Type=""dormevik.model.EconomicDisadvantageStatus"">
            <Translate Type=""Int32"">
              <Source Column=""22"" Type=""String""></Source>
              <Value In=""00"" Out=""0"" />
              <Value In=""01"" Out=""1"" />
              <Value In=""02"" Out=""2"" />
              <Value In=""98"" Out=""98"" />
              <Value In="""" Out=""0"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""Y"" Out=""1"" />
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
              <Value In=""A"" Out=""1"" />
              <Value In=""B"" Out=""2"" />
              <Value In=""H"" Out=""8"" />
              <Value In=""I"" Out=""9"" />
              <Value In=""W"" Out=""12"" />
              <Value In=""T"" Out=""14"" />
              <Value In=""2"" Out=""1"" />
              <Value In=""3"" Out=""2"" />
              <Value In=""4"" Out=""8"" />
              <Value In=""1"" Out=""9"" />
              <Value In=""5"" Out=""12"" />
              <Value In="""" Out=""0"" />
              <Value In=""0"" Out=""0"" />
              <Default Type=""Int32"">0</Default>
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
  <FileDataSource FilePath=""Courses and Sections.txt"" FieldCount=""9"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <Course UniqueCompare=""{0}{1}{2}{3}"" UniqueColumns=""2,&quot;_&quot;,6,7"" Master=""1""  SkipDuplicate=""True"">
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
              <Value In="" "" Out=""0"" />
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
    <Section UniqueCompare=""{0}{1}{2}{3}{4}"" UniqueColumns=""2,&quot;_&quot;,3,6,7"" Master=""2"" SkipDuplicate=""True"">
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}{5}"" If=""V:4:,V:4: ,V:4:3,V:4:1,V:4:0"" UniqueColumns=""2,&quot;_&quot;,3,6,7,&quot;1&quot;"">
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}{5}"" If=""V:4:,V:4: ,V:4:3,V:4:2,V:4:0"" UniqueColumns=""2,&quot;_&quot;,3,6,7,&quot;2&quot;"">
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
  <FileDataSource FilePath=""Rosters.txt"" FieldCount=""6"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <RosterEntry UniqueCompare=""{0}{1}{2}{3}{4}{5}{6}"" If=""V:3: ,V:3:,V:3:3,V:3:1,V:3:0"" UniqueColumns=""0,1,&quot;_&quot;,2,4,5,&quot;1&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,&quot;_&quot;,2,4,5,&quot;1&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}{1}{2}{3}{4}{5}{6}"" If=""V:3: ,V:3:,V:3:3,V:3:2,V:3:0"" UniqueColumns=""0,1,&quot;_&quot;,2,4,5,&quot;2&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,&quot;_&quot;,2,4,5,&quot;2&quot;""></Lookup>
      </Property>
    </RosterEntry>
  </FileDataSource>
</SchemaDataImporter>";

        /// <summary>
        /// Builds the concrete schema from the template and the loaded configuration, then runs the
        /// inner importer. It returns false with LastError set on any failure, and it needs a
        /// successful Prepare because the configuration reads below dereference m_config.
        /// </summary>
        public bool Execute(ImportType importType)
        {
            try
            {
                bool success = true;

                // Parsing the template again on every run means the path prefixing and key
                // override below never accumulate across calls.
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                // Uses the Verbose property, so a loaded configuration's attribute decides rather
                // than the value stored at Prepare time.
                doc.DocumentElement.SetAttribute("Verbose", Verbose.ToString());
                // SelectNodes with a relative name matches only direct children of the root, which
                // here are the four FileDataSource elements.
                foreach (XmlElement e in doc.DocumentElement.SelectNodes("FileDataSource"))
                {
                    // Example: a Folder attribute of D:\Feeds turns Students.txt into
                    // D:\Feeds\Students.txt, while no Folder attribute gives \Students.txt. With
                    // m_config null this line throws, and the catch returns false.
                    e.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + @"\" + e.GetAttribute("FilePath"));
                }

                // An empty or absent TeacherId keeps the template's UniqueColumns value of 0 for
                // staff. Otherwise the attribute text is copied verbatim onto the StaffMember
                // element.
                if (m_config.DocumentElement.GetAttribute("TeacherId") != string.Empty)
                {
                    ((XmlElement)doc.DocumentElement.SelectSingleNode(@"FileDataSource/StaffMember")).SetAttribute("UniqueColumns", m_config.DocumentElement.GetAttribute("TeacherId"));
                }

                // Order matters: the inner importer must be prepared with this document before
                // Execute, and its CleanUp runs only after a successful run.
                _schemaDataImporter.Prepare(doc);
                success = _schemaDataImporter.Execute(importType);

                // On a reported failure the inner error is copied into LastError. The method then
                // returns without calling the inner CleanUp and without reporting to
                // ExceptionManager.
                if (!success)
                {
                    m_last = _schemaDataImporter.LastError;
                    return false;
                }

                _schemaDataImporter.CleanUp();
                return success;
            }
            catch (Exception e)
            {
                // Any exception from the steps above, including one caused by an unloaded
                // configuration, is reported, kept in LastError and turned into false.
                ExceptionManager.ReportException(e);
                m_last = e;
                return false;
            }
        }

        /// <summary>
        /// Returns a fresh parse of the unmodified template, without the folder prefixes, Verbose
        /// value or TeacherId override that Execute applies. Callers may therefore edit it without
        /// affecting later runs.
        /// </summary>
        public XmlDocument GetSchemaXmlDocument()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        /// <summary>
        /// Disposes the inner importer even when the caller supplied it, and leaves the
        /// configuration fields as they are.
        /// </summary>
        public void Dispose()
        {
            _schemaDataImporter?.Dispose();
        }
    }
}
