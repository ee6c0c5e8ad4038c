/*
 * Imports a school roster from four CSV files by handing a built-in XML mapping schema to a
 * general schema-driven importer. Prepare loads an external configuration file whose root element
 * supplies the Verbose flag and the Folder holding the data files. Execute then loads a fresh copy
 * of the embedded schema, stamps the current Verbose value on it, prefixes each FileDataSource
 * path with that folder, and passes the result to the injected ISchemaDataImporter. Prepare must
 * succeed before Execute or Save, because both read the configuration it loads. Most interface
 * members return fixed values.
 */
using DormeVik.Roster.Import;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;
using System;
using System.Xml;

namespace DormeVik.Connectors
{
    /// <summary>
    /// One instance owns a single delegate importer for its whole life and reuses it on every
    /// Execute call, so instances should be disposed once importing is finished.
    /// </summary>
    public class PrologicRosterImporter : IDataImporter, IDisposable, ISchemaHolder
    {
        /// <summary>
        /// Embedded mapping schema, read only by Execute and GetSchemaXmlDocument. Each
        /// FileDataSource maps numbered CSV columns to properties. Every UniqueCompare pattern has
        /// one slot per UniqueColumns entry, and a quoted entry is a literal rather than a column.
        /// Example: the Course key is built from columns 2, 6 and 7. Each Lookup refers only to a
        /// type declared in an earlier source: students and sections look up staff, and roster
        /// entries look up students and terms. The Term and RosterEntry blocks come in sets of four
        /// that differ only in their If attribute and their trailing literal.
        /// </summary>
        string xml = @"<SchemaDataImporter ImporterName=""Prologic Data Importer"" ConfiguredName=""Prologic Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1012"" Verbose=""True"">
  <FileDataSource FilePath=""edu_teach.csv"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  <FileDataSource FilePath=""edu_stud.csv"" FieldCount=""25"" Quote=""&quot;"" DateFormat=""yyyy-MM-dd"">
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
              <Value In=""1"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""0"" Out=""0"" />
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
              <Value In=""3"" Out=""4"" />
              <Value In=""4"" Out=""5"" />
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
              <Value In=""98"" Out=""9"" />
              <Value In=""99"" Out=""9"" />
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
              <Value In=""1"" Out=""8"" />
              <Value In=""2"" Out=""9"" />
              <Value In=""3"" Out=""1"" />
              <Value In=""4"" Out=""2"" />
              <Value In=""5"" Out=""10"" />
              <Value In=""6"" Out=""12"" />
              <Value In=""7"" Out=""14"" />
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
  <FileDataSource FilePath=""edu_tsched.csv"" FieldCount=""10"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" If=""V:4:S1"" UniqueColumns=""2,3,6,7,&quot;1&quot;"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" If=""V:4:S2"" UniqueColumns=""2,3,6,7,&quot;2&quot;"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" If=""V:4:S3"" UniqueColumns=""2,3,6,7,&quot;3&quot;"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" If=""V:4:S4"" UniqueColumns=""2,3,6,7,&quot;4&quot;"">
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
  <FileDataSource FilePath=""edu_ssched.csv"" FieldCount=""6"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" If=""V:3:S1"" UniqueColumns=""0,1,2,4,5,&quot;1&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;1&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" If=""V:3:S2"" UniqueColumns=""0,1,2,4,5,&quot;2&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;2&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" If=""V:3:S3"" UniqueColumns=""0,1,2,4,5,&quot;3&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;3&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" If=""V:3:S4"" UniqueColumns=""0,1,2,4,5,&quot;4&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;4&quot;""></Lookup>
      </Property>
    </RosterEntry>
  </FileDataSource>
</SchemaDataImporter>";
        /// <summary>
        /// Delegate that does the actual parsing and import. It is set once in the constructor and
        /// never replaced.
        /// </summary>
        private readonly ISchemaDataImporter _schemaDataImporter;
        /// <summary>
        /// Verbose flag used when no configuration is loaded. Prepare and the Verbose setter keep
        /// it in step with the configuration.
        /// </summary>
        private bool m_verbose;
        /// <summary>
        /// Configuration loaded by Prepare. It is null before Prepare, after a failed Prepare, and
        /// after CleanUp. Execute reads its Folder attribute, and Save writes it back to disk.
        /// </summary>
        XmlDocument m_config = null;
        /// <summary>
        /// Path of the loaded configuration file. Save writes the configuration back to this same
        /// path.
        /// </summary>
        string cFile = string.Empty;
        /// <summary>
        /// Most recent exception or delegate error, exposed through LastError. Later successful
        /// calls do not clear it.
        /// </summary>
        System.Exception m_last = null;

        /// <summary>
        /// The delegate can be injected, which lets callers supply their own implementation. When
        /// the argument is omitted or null, a default SchemaDataImporter is built instead.
        /// </summary>
        public PrologicRosterImporter(ISchemaDataImporter schemaDataImporter = null)
        {
            // The default importer is constructed with a null first argument and two true flags.
            // Its configuration arrives later, through the Prepare(XmlDocument) call made inside
            // Execute.
            _schemaDataImporter = schemaDataImporter ?? new SchemaDataImporter(null, true, true);
        }

        /// <summary>
        /// Loads the configuration file and caches its Verbose setting. It returns false instead of
        /// throwing on any failure, such as a missing file or malformed XML. In that case the error
        /// is kept for LastError and the configuration is cleared, so a later Execute or Save will
        /// also fail.
        /// </summary>
        public bool Prepare(string configFile)
        {
            try
            {
                // Before the file is read, this makes an organization with a fixed identifier the
                // current one for the process.
                Organization org = new Organization("11111111-1111-1111-1111-111111111111");
                Organization.OverrideCurrentOrganization(org);

                // The path is stored before loading. A load failure therefore leaves cFile set,
                // even though m_config is reset to null below.
                cFile = configFile;
                m_config = new XmlDocument();
                m_config.Load(configFile);
                // Here any value other than exactly "False", including a missing attribute, turns
                // verbose on.
                m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
            }
            catch (System.Exception e)
            {
                // The exception is reported first, and then kept for LastError.
                ExceptionManager.ReportException(e);
                m_last = e;
                // Clears any partly loaded document, so that the Verbose getter falls back to
                // m_verbose.
                m_config = null;
                return false;
            }
            return true;
        }


        /// <summary>
        /// This importer is run on a schedule (see TriggerType), so listening is not supported and
        /// always reports false.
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
        /// Forgets the loaded configuration and its path. After this, Prepare must run again before
        /// Execute or Save. The delegate importer is left alone; it is only released by Dispose.
        /// </summary>
        public bool CleanUp()
        {
            m_config = null;
            cFile = string.Empty;
            return true;
        }

        /// <summary>
        /// Accepts any arguments and reports success without doing any work.
        /// </summary>
        public bool Create(string configFile, int importerId)
        {
            return true;
        }

        /// <summary>
        /// Writes the configuration, including any Verbose change made through the setter, back to
        /// the file Prepare loaded. It returns false if that fails, for example when no
        /// configuration is loaded or the path cannot be written. Unlike Prepare, it does not
        /// report the exception through ExceptionManager.
        /// </summary>
        public bool Save()
        {
            try
            {
                m_config.Save(cFile);

            }
            catch (Exception e)
            {
                m_last = e;
                return false;
            }
            return true;
        }

        /// <summary>
        /// No configuration UI is provided, so callers get null.
        /// </summary>
        public RosterImporterConfigControl GetConfigurationControl()
        {
            return null;
        }

        /// <summary>
        /// Holds the last failure from Prepare, Save or Execute. When the delegate fails without
        /// throwing, this is the delegate's own LastError.
        /// </summary>
        public Exception LastError
        {
            get
            {
                return m_last;
            }
        }

        /// <summary>
        /// Fixed to scheduled runs, which matches StartListening and StopListening always returning
        /// false.
        /// </summary>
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

        /// <summary>
        /// These two flags match the AllowFullCompare and AllowChangeSet attributes on the embedded
        /// schema's root.
        /// </summary>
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

        /// <summary>
        /// These names are fixed in code, separately from the ImporterName and ConfiguredName
        /// attributes in the embedded schema.
        /// </summary>
        public string ImporterName
        {
            get
            {
                return "Prologic Importer";
            }
        }

        public string ConfiguredName
        {
            get
            {
                return "Prologic";
            }
        }

        /// <summary>
        /// Matches the ImporterId attribute in the embedded schema.
        /// </summary>
        public int ImporterId
        {
            get
            {
                return 1012;
            }
        }
        /// <summary>
        /// Execute copies this value into the schema on each run.
        /// </summary>
        public bool Verbose {
            get
            {
                // When a configuration is loaded, the value comes from the document itself rather
                // than from the cached m_verbose.
                if (m_config != null)
                {
                    // Here only the exact text "True" counts as verbose. Prepare, by contrast,
                    // treats a missing attribute as on, so the two can report different values for
                    // the same file.
                    if (m_config.DocumentElement.GetAttribute("Verbose") == "True")
                        return true;
                    else return false;
                }
                else return m_verbose;
            }
            // Updates both the cached flag and, if a configuration is loaded, its attribute, so
            // the getter agrees in either state. The change reaches disk only through Save.
            set
            {
                m_verbose = value;
                // bool.ToString writes "True" or "False", which are the exact strings the getter
                // and Prepare compare against.
                if (m_config != null)
                    m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
            }
        }

        /// <summary>
        /// Runs one import through the delegate. Each call rebuilds the schema from the embedded
        /// text, so the path rewriting below never builds on an earlier run's result. If Prepare
        /// has not succeeded, reading the Folder attribute throws. That exception is reported, kept
        /// for LastError, and the method returns false.
        /// </summary>
        public bool Execute(ImportType importType)
        {
            try {
                bool success = true;
                XmlDocument xmlDoc = new XmlDocument();
                // This parses a fresh copy every time, so the xml field itself is never modified.
                xmlDoc.LoadXml(xml);
                // Overrides the schema's own Verbose="True" with the setting from the
                // configuration.
                xmlDoc.DocumentElement.SetAttribute("Verbose", Verbose.ToString());
                foreach (XmlElement xe in xmlDoc.DocumentElement.SelectNodes("FileDataSource"))
                {
                    // Turns each relative file name into a path under the configured folder.
                    // Example: with Folder "Imports", "edu_stud.csv" becomes
                    // "Imports\edu_stud.csv".
                    xe.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + "\\" + xe.GetAttribute("FilePath"));
                }
                // The delegate receives the fully rewritten document before Execute runs, and is
                // given the same ImportType this method got.
                _schemaDataImporter.Prepare(xmlDoc);
                success = _schemaDataImporter.Execute(importType);
                // On failure the delegate's own error is copied into LastError and the method
                // returns at once. The CleanUp call below is not reached on this path.
                if (!success)
                {
                    m_last = _schemaDataImporter.LastError;
                    return false;
                }
                
                // CleanUp runs only after a successful import, before success is returned.
                _schemaDataImporter.CleanUp();
                return success;
            }catch (System.Exception e)
            {
                // Exceptions from schema parsing, the folder lookup, or the delegate are all
                // handled here, in the same way as in Prepare.
                ExceptionManager.ReportException(e);
                m_last = e;
                return false;
            }
        }

        /// <summary>
        /// Returns a separate copy of the embedded schema on each call, so callers can edit the
        /// result without affecting later imports. Unlike Execute, the file paths and Verbose flag
        /// are left exactly as written in the xml field.
        /// </summary>
        public XmlDocument GetSchemaXmlDocument()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);
            return xmlDoc;
        }
        /// <summary>
        /// Releases the delegate importer. This applies whether it was created here or passed into
        /// the constructor.
        /// </summary>
        public void Dispose()
        {
            // The null check only guards the call itself. The constructor never leaves this field
            // null.
            _schemaDataImporter?.Dispose();
        }
    }
}
