/*
 * Runs a roster import from four comma-separated files by handing an embedded mapping schema to a
 * schema-driven importer, which does the parsing and mapping. Prepare loads an XML configuration
 * file and has to run before Execute. Execute parses the embedded schema afresh, points every file
 * source at the configured folder, and splices in any replacement elements the configuration lists
 * before passing the result on. The loaded configuration document is the state shared between
 * calls: Verbose reads and writes its root attribute, Save writes it back to the path Prepare
 * kept, and CleanUp drops both. Failures are caught instead of thrown, returned as false, and kept
 * for LastError.
 */
using System;
using System.Linq;
using DormeVik.Roster.Import;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;
using System.Security;
using System.Xml;
namespace DormeVik.Connectors
{
    /// <summary>
    /// Many importer members answer with fixed values; the ones that do work are Prepare, Save,
    /// CleanUp, Verbose, Execute, GetSchemaXmlDocument and Dispose.
    /// </summary>
    public class PentamationNETASPRosterImporter : IDataImporter, IDisposable, ISchemaHolder
    {
        /// <summary>
        /// Configuration loaded by Prepare, whose root element supplies the Folder, Verbose and
        /// Override settings; it is null before Prepare, after a failed Prepare and after CleanUp,
        /// and Execute then fails when it reads the folder from it.
        /// </summary>
        XmlDocument m_config = null;

        // The schema() importers will do all the heavy lifting for us
        //
        private readonly DormeVik.Roster.Import.ISchemaDataImporter _schemaDataImporter;

        /// <summary>
        /// Accepts an injected schema importer; when none is given a default SchemaDataImporter is
        /// built, so the field is set on every construction path and the same instance serves every
        /// Execute call until Dispose.
        /// </summary>
        public PentamationNETASPRosterImporter(DormeVik.Roster.Import.ISchemaDataImporter schemaDataImporter = null)
        {
            _schemaDataImporter = schemaDataImporter ?? new DormeVik.Roster.Import.SchemaDataImporter(null, true, true);
        }

        /// <summary>
        /// Path of the configuration file from the last Prepare call, reused by Save to write the
        /// document back to the same place.
        /// </summary>
        string cFile = string.Empty;

        /// <summary>
        /// Returns true when the configuration file loaded; on any exception it reports it, records
        /// it in LastError, clears the configuration and returns false.
        /// </summary>
        public bool Prepare(string configFile)
        {
            try
            {
                // The current organization is replaced with a fixed identifier before the file is
                // read, so the override stays in effect even when loading fails below.
                Organization uuidOrg = new Organization("11111111-1111-1111-1111-111111111111");
                Organization.OverrideCurrentOrganization(uuidOrg);

                cFile = configFile;
                m_config = new XmlDocument();
                m_config.Load(configFile);
                // Any value other than exactly "False", a missing attribute included, turns the
                // fallback flag on; while the configuration is loaded the Verbose getter reads the
                // attribute itself instead.
                m_verbose = (m_config.DocumentElement.GetAttribute("Verbose") != "False");
            }
            catch (Exception ex)
            {
                ExceptionManager.ReportException(ex);
                m_last = ex;
                // Clearing the document means a half-loaded configuration is never used; a later
                // Execute or Save fails and returns false.
                m_config = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Always returns false; this importer reports a scheduled trigger, and neither listening
        /// method starts or stops anything.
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
        /// Drops the configuration and its path and always reports success; Prepare must run again
        /// before Execute or Save can succeed.
        /// </summary>
        public bool CleanUp()
        {
            m_config = null;
            this.cFile = string.Empty;
            return true;
        }

        /// <summary>
        /// Ignores both arguments, writes nothing and always reports success.
        /// </summary>
        public bool Create(string configFile, int importerId)
        {
            return true;
        }

        /// <summary>
        /// Writes the configuration, including any Verbose change made through the setter, back to
        /// the file Prepare loaded. Without a loaded configuration the call throws inside the try
        /// block and the method returns false.
        /// </summary>
        public bool Save()
        {
            try
            {
                m_config.Save(cFile);
                return true;
            }
            catch (Exception ex)
            {
                // Unlike the failures in Prepare and Execute, a save failure is only recorded for
                // LastError and is not passed to ExceptionManager.
                m_last = ex;
            }
            return false;
        }

        /// <summary>
        /// Returns null, so this importer supplies no configuration control.
        /// </summary>
        public RosterImporterConfigControl GetConfigurationControl()
        {
            return null;
        }

        /// <summary>
        /// Holds the most recent failure from Prepare, Save or Execute; no success path resets it,
        /// so after a successful call it can still hold an earlier error.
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

        /// <summary>
        /// These two flags match the AllowFullCompare="True" and AllowChangeSet="False" attributes
        /// carried in the embedded schema.
        /// </summary>
        public Boolean AllowFullCompare
        {
            get
            {
                return true;
            }
        }

        public Boolean AllowChangeSet
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// This display name differs from the ImporterName attribute inside the embedded schema,
        /// which is the value the schema importer receives.
        /// </summary>
        public string ImporterName
        {
            get
            {
                return "Pentamation.NETASP Importer";
            }
        }

        public string ConfiguredName
        {
            get
            {
                return "PentamationNETASP";
            }
        }

        /// <summary>
        /// Matches the ImporterId="1081" attribute of the embedded schema.
        /// </summary>
        public int ImporterId
        {
            get
            {
                return 1081;
            }
        }

        /// <summary>
        /// Embedded mapping schema with four FileDataSource elements. staff.csv gives staff members
        /// keyed on column 0. students.csv gives students whose grade, program, gender and
        /// ethnicity codes pass through In/Out Value tables; for example both "01" and "1" give
        /// grade 1, and "KG" and "KN" both give 0. courses.csv yields Course, Section and Term
        /// records, with Section and Term pointing back through Master positions 1 and 2.
        /// roster.csv yields RosterEntry records that look up the Student by column 0 and the Term
        /// by columns 2,3,5,4 plus a literal "1" or "2", the same literals the Term keys use.
        /// </summary>
        private readonly string xml =
@"<SchemaDataImporter ImporterName=""Pentamation.NETASP Data Importer"" ConfiguredName=""Pentamation.NETASP Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1081"" Verbose=""True"">
  <FileDataSource FilePath=""staff.csv"" FieldCount=""3"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <StaffMember UniqueCompare=""{0}"" UniqueColumns=""0"">
      <Property Name=""LocalStaffId"">
        <Source Column=""0"" Type=""String""></Source>
      </Property>
      <Property Name=""StateStaffId"">
        <Source Column=""0"" Type=""String""></Source>
      </Property>
      <Property Name=""LastName"">
        <FixCase>
          <Source Column=""2"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""FirstName"">
        <FixCase>
          <Source Column=""1"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""ImportLastName"">
        <FixCase>
          <Source Column=""2"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""ImportFirstName"">
        <FixCase>
          <Source Column=""1"" Type=""String""></Source>
        </FixCase>
      </Property>
    </StaffMember>
  </FileDataSource>
<FileDataSource FilePath=""students.csv"" FieldCount=""26"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
            <Value In=""KN"" Out=""0"" />
            <Value In=""01"" Out=""1"" />
            <Value In=""02"" Out=""2"" />
            <Value In=""03"" Out=""3"" />
            <Value In=""04"" Out=""4"" />
            <Value In=""05"" Out=""5"" />
            <Value In=""06"" Out=""6"" />
            <Value In=""07"" Out=""7"" />
            <Value In=""08"" Out=""8"" />
            <Value In=""09"" Out=""9"" />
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
            <Value In=""GR"" Out=""12"" />
            <Default Type=""Int32"">99</Default>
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
              <Source Column=""13"" Type=""String""></Source>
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
              <Source Column=""14"" Type=""String""></Source>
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
              <Source Column=""15"" Type=""String""></Source>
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
              <Source Column=""16"" Type=""String""></Source>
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
              <Value In=""0"" Out=""0"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""F"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
              <Value In=""S"" Out=""3"" />
              <Value In=""4"" Out=""4"" />
              <Value In=""5"" Out=""5"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""ESL"">
          <Enum Type=""dormevik.model.ESLStatus"">
            <Translate Type=""Int32"">
              <Source Column=""21"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""InstructionalSetting"">
          <Enum Type=""dormevik.model.InstructionalSetting"">
            <Translate Type=""Int32"">
              <Source Column=""22"" Type=""String""></Source>
              <Value In=""0"" Out=""0"" />
              <Value In=""00"" Out=""0"" />
              <Value In=""01"" Out=""1"" />
              <Value In=""02"" Out=""2"" />
              <Value In=""08"" Out=""8"" />
              <Value In=""30"" Out=""30"" />
              <Value In=""40"" Out=""40"" />
              <Value In=""41"" Out=""41"" />
              <Value In=""42"" Out=""42"" />
              <Value In=""43"" Out=""43"" />
              <Value In=""44"" Out=""44"" />
              <Value In=""45"" Out=""45"" />
              <Value In=""50"" Out=""50"" />
              <Value In=""60"" Out=""60"" />
              <Value In=""70"" Out=""70"" />
              <Value In=""71"" Out=""71"" />
              <Value In=""75"" Out=""75"" />
              <Value In=""80"" Out=""80"" />
              <Value In="""" Out=""-1"" />
              <Default Type=""Int32"">-1</Default>
            </Translate>
          </Enum>
        </Property>        
        <Property Name=""EconomicDisadvantage"">
          <Enum Type=""dormevik.model.EconomicDisadvantageStatus"">
            <Translate Type=""Int32"">
              <Source Column=""23"" Type=""String""></Source>
              <Value In=""00"" Out=""0"" />
              <Value In=""01"" Out=""1"" />
              <Value In=""02"" Out=""2"" />
              <Value In=""98"" Out=""98"" />
              <Value In=""99"" Out=""98"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""F"" Out=""1"" />
              <Value In=""R"" Out=""2"" />
              <Value In=""O"" Out=""98"" />
              <Value In=""3"" Out=""1"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""9"" Out=""2"" />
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
      <Property Name=""FirstName"">
        <FixCase>
          <Source Column=""2"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""MiddleName"">
        <FixCase>
          <Source Column=""4"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""LastName"">
        <FixCase>
          <Source Column=""3"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""Campus"">
        <Campus>
          <Source Column=""10"" Type=""String""></Source>
        </Campus>
      </Property>
      <Property Name=""Username"">
        <Source Column=""0"" Type=""String""></Source>
      </Property>
      <Property Name=""AdvisorId"">
          <Lookup Type=""StaffMember"" UniqueColumns=""11""></Lookup>
      </Property>
    </Student>
  </FileDataSource>
  <FileDataSource FilePath=""courses.csv"" FieldCount=""16"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <Course UniqueCompare=""{0}_{1}_{2}"" UniqueColumns=""3,8,9"" Master=""1""  SkipDuplicate=""True"">
      <Property Name=""CourseTitle"">
        <Source Column=""2"" Type=""String""></Source>
      </Property>
      <Property Name=""LocalCourseCode"">
        <Source Column=""3"" Type=""String""></Source>
      </Property>
      <Property Name=""StateCourseCode"">
        <Default Type=""String""></Default>
      </Property>
      <Property Name=""TermType"">
        <Enum Type=""dormevik.model.CourseType"">
	      <Default Type=""Int32"">0</Default>
	      <Default Type=""Int32"" If=""X:13"">4</Default>
          <Default Type=""Int32"" If=""X:10"">5</Default>
          <Default Type=""Int32"" If=""M:13,V:14:M5"">5</Default>
          <Default Type=""Int32"" If=""M:13,M:14,V:15:M6"">5</Default>
        </Enum>
      </Property>
      <Property Name=""Campus"">
        <Campus>
          <Source Column=""8"" Type=""String""></Source>
        </Campus>
      </Property>
      <Property Name=""SchoolYearId"">
        <Source Column=""9"" Type=""Int32""></Source>
      </Property>
    </Course>
    <Section UniqueCompare=""{0}_{1}_{2}_{3}"" UniqueColumns=""3,4,8,9"" Master=""2"" SkipDuplicate=""True"">
      <Property Name=""LocalCode"">
        <Source Column=""4"" Type=""String""></Source>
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
      <Property Name=""Room"">
        <Source Column=""7"" Type=""String""></Source>
      </Property>
      <Property Name=""PeriodStart"">
	    <Source Column=""5"" Type=""String""></Source>
      </Property>
      <Property Name=""PeriodEnd"">
	    <Source Column=""5"" Type=""String""></Source>
      </Property>
    </Section>
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" If=""10"" UniqueColumns=""3,4,8,9,&quot;1&quot;"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" If=""13"" UniqueColumns=""3,4,8,9,&quot;2&quot;"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" If=""M:13,V:14:M5"" UniqueColumns=""3,4,8,9,&quot;2&quot;"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" If=""M:13,M:14,V:15:M6"" UniqueColumns=""3,4,8,9,&quot;2&quot;"">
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
<FileDataSource FilePath=""roster.csv"" FieldCount=""12"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
   <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" If=""X:6,X:7,X:8"" UniqueColumns=""0,2,3,5,4,&quot;1&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""2,3,5,4,&quot;1&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" If=""X:9,X:10,X:11"" UniqueColumns=""0,2,3,5,4,&quot;2&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""2,3,5,4,&quot;2&quot;""></Lookup>
      </Property>
    </RosterEntry>
     <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" If=""M:9,V:10:M2"" UniqueColumns=""0,2,3,5,4,&quot;2&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""2,3,5,4,&quot;2&quot;""></Lookup>
      </Property>
    </RosterEntry>
     <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" If=""M:9,M:10,V:11:M6"" UniqueColumns=""0,2,3,5,4,&quot;2&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""2,3,5,4,&quot;2&quot;""></Lookup>
      </Property>
    </RosterEntry>
  </FileDataSource>
</SchemaDataImporter>";

        /// <summary>
        /// Fallback Verbose value, used by the getter only while no configuration document is
        /// loaded.
        /// </summary>
        private bool m_verbose;

        public bool Verbose
        {
            get
            {
                // With a configuration loaded, the result is true only when the root attribute is
                // exactly "True"; a missing attribute or "true" in lower case gives false.
                if (m_config != null)
                    return (m_config.DocumentElement.GetAttribute("Verbose") == "True") ? true : false;
                return m_verbose;
            }
            set
            {
                m_verbose = value;
                // bool.ToString writes "True" or "False", which the getter's exact comparison
                // reads back unchanged; the change reaches the file only when Save is called.
                if (m_config != null)
                    m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
            }
        }

        /// <summary>
        /// Requires a successful Prepare first, because the folder and overrides come from the
        /// loaded configuration. Returns the schema importer's result, or false with LastError set
        /// when that importer fails or anything here throws.
        /// </summary>
        public bool Execute(ImportType importType)
        {

            // Overload the Xml with the configured XML
            //
            try
            {

                Boolean bSuccess = true;

                // Load in Xml Schema
                //
                XmlDocument _pentamationNETASPSchema = new XmlDocument();
                // The schema is parsed fresh on every run, so folder prefixes and overrides from
                // one run never pile up on the next.
                _pentamationNETASPSchema.LoadXml(xml);
                // The literal Verbose="True" in the schema is replaced with the current setting;
                // for example, a configuration whose root lacks a Verbose attribute makes the
                // getter return false, and the schema then carries "False".
                _pentamationNETASPSchema.DocumentElement.SetAttribute("Verbose", this.Verbose.ToString());

                // Overwrite the file paths with the folder supplied as importer config
                //
                foreach (XmlElement fileDataSourceElement in _pentamationNETASPSchema.DocumentElement.SelectNodes("FileDataSource"))
                {
                    // Each file name gets the configured folder and a backslash in front, so
                    // Folder "D:\import" turns "staff.csv" into "D:\import\staff.csv"; a missing
                    // Folder attribute reads as an empty string and gives "\staff.csv".
                    fileDataSourceElement.SetAttribute("FilePath",
                        m_config.DocumentElement.GetAttribute("Folder") + @"\" + fileDataSourceElement.GetAttribute("FilePath"));
                }

                // Overwriting other parameters
                //
                foreach (XmlElement customConfiguration in m_config.DocumentElement.SelectNodes("Override"))
                {
                    // Path is an XPath evaluated relative to the schema's root element; if nothing
                    // matches, the null target throws when its parent is read, and the whole run
                    // fails into the catch block.
                    XmlElement targetElement = (XmlElement)_pentamationNETASPSchema.DocumentElement.SelectSingleNode(customConfiguration.GetAttribute("Path"));
                    // Only the first child of each Override is used, and it has to be an element;
                    // a comment or text node in that position makes the cast throw.
                    XmlElement sourceElement = (XmlElement)customConfiguration.ChildNodes[0];
                    // The replacement has to be imported because it belongs to the configuration
                    // document, and ReplaceChild rejects a node owned by a different document.
                    sourceElement = (XmlElement)targetElement.OwnerDocument.ImportNode(sourceElement, true);
                    // The whole target element is swapped out. Because this happens after the
                    // folder loop, a replacement FileDataSource keeps its own FilePath without the
                    // folder prefix.
                    targetElement.ParentNode.ReplaceChild(sourceElement, targetElement);
                }

                // The schema importer is prepared with the finished document before Execute, so
                // the folder and override changes above are all in place when it reads the schema.
                _schemaDataImporter.Prepare(_pentamationNETASPSchema);
                bSuccess = _schemaDataImporter.Execute(importType);

                if (!bSuccess)
                {
                    // On failure the inner importer's error is copied so LastError shows it, and
                    // the method returns before CleanUp runs.
                    m_last = _schemaDataImporter.LastError;
                    return false;
                }

                // CleanUp is called only after a successful run, and its return value is ignored.
                _schemaDataImporter.CleanUp();

                return bSuccess;
            }
            catch (Exception ex)
            {
                // Any exception from parsing, path rewriting, overrides or the inner importer ends
                // up here, is reported, and is recorded for LastError.
                ExceptionManager.ReportException(ex);
                m_last = ex;
                return false;
            }
        }

        /// <summary>
        /// Returns a newly parsed copy of the embedded schema without the folder prefixes,
        /// overrides or Verbose change that Execute applies; changing it has no effect on later
        /// runs, since Execute parses its own copy.
        /// </summary>
        public System.Xml.XmlDocument GetSchemaXmlDocument()
        {
            XmlDocument _pentamationNETASPSchema = new XmlDocument();
            _pentamationNETASPSchema.LoadXml(xml);
            return _pentamationNETASPSchema;
        }

        public void Dispose()
        {
            // Disposes the inner schema importer; the null-conditional call means nothing is
            // called if the field is null.
            _schemaDataImporter?.Dispose();
        }
    }
}
