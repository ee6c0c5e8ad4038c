/*
 * Imports roster data (staff, students, courses, sections, terms and roster entries) from four CSV
 * files by handing an embedded XML mapping schema to a SchemaDataImporter. Prepare loads a
 * separate XML settings file into m_config, and that file's Folder attribute supplies the
 * directory holding the CSV files. Execute depends on Prepare having succeeded: it reparses the
 * embedded schema, copies in the current Verbose flag, prefixes every file path with that folder,
 * then runs the schema importer. Every public method catches its own exceptions, keeps them in
 * m_last for LastError and reports failure through a false return.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.IO;
using System.Xml;
using System.Web;
using System.Security;

using DormeVik.Roster.Import;
using DormeVik.Model;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;

namespace DormeVik.Connectors
{
    /// <summary>
    /// Serves both as the importer the host runs and, through ISchemaHolder, as the provider of its
    /// embedded mapping schema; the settings document and the schema are held apart, and only the
    /// settings document is ever saved.
    /// </summary>
    public class PowerSchool8FileRosterImporter : IDataImporter, IDisposable, ISchemaHolder
    {
        /// <summary>
        /// Read back by Verbose only while no settings document is loaded; once one is loaded, the
        /// document's attribute takes over.
        /// </summary>
        private bool m_verbose;
        /// <summary>
        /// Null until Prepare succeeds, and set back to null by CleanUp or by a failed Prepare;
        /// Execute and Save both read it without a null check.
        /// </summary>
        private XmlDocument m_config = null;
        /// <summary>
        /// Path remembered by Prepare so that Save writes the settings back to the same file.
        /// </summary>
        private string cFile = string.Empty;
        /// <summary>
        /// Most recent exception from Prepare, Save or Execute; a later successful call does not
        /// clear it.
        /// </summary>
        private Exception m_last = null;

        /// <summary>
        /// Takes its value from the settings document while one is loaded, and from the field
        /// otherwise.
        /// </summary>
        public bool Verbose
        {
            get
            {
                if (m_config != null)
                {
                    // The match is exact and case sensitive. GetAttribute returns an empty string
                    // for a missing attribute, so a document with no Verbose attribute gives false
                    // here.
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
                // Writing both the field and the attribute keeps the getter in step whether or not
                // a document is loaded; bool.ToString yields "True" or "False", which is the
                // spelling the getter compares against.
                m_verbose = value;
                if (m_config != null)
                    m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
            }
        }

        #region IDataImporter Members

        /// <summary>
        /// Loads the XML settings file and keeps it for Execute and Save; returns false and leaves
        /// m_config null if the file cannot be read or parsed.
        /// </summary>
        public bool Prepare(string configFile)
        {
            try
            {
                // The organization override runs before the settings file is loaded, so it is
                // already in place even when loading then fails.
                Organization org = new Organization("11111111-1111-1111-1111-111111111111");
                Organization.OverrideCurrentOrganization(org);

                // The path is stored before Load, so it is still set after a failed load.
                cFile = configFile;
                m_config = new XmlDocument();
                m_config.Load(configFile);

                // This test differs from the getter's: a missing attribute leaves m_verbose true
                // here, but the getter reads false from the loaded document.
                m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
            }
            catch (Exception e)
            {
                // On failure the exception is both reported and kept, and m_config is cleared so
                // that no partly loaded document stays in use.
                ExceptionManager.ReportException(e);
                m_last = e;
                m_config = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Neither listening method starts or stops anything; both return false, and TriggerType
        /// reports Scheduled.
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
        /// Drops the settings document and its path, so Save and Execute fail (caught, returning
        /// false) until Prepare is called again.
        /// </summary>
        public bool CleanUp()
        {
            m_config = null;
            cFile = string.Empty;

            return true;
        }

        /// <summary>
        /// Ignores both arguments and writes no file; it always reports success.
        /// </summary>
        public bool Create(string configFile, int importerId)
        {
            return true;
        }

        /// <summary>
        /// Writes the settings document back to the path given to Prepare, including any Verbose
        /// value set through the property. After CleanUp or a failed Prepare, m_config is null, the
        /// call throws inside the try, and the method returns false with the exception in m_last.
        /// Unlike Prepare and Execute, it does not pass the exception to ExceptionManager.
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

        public Exception LastError
        {
            get { return m_last; }
        }

        /// <summary>
        /// Returns null, so no configuration control is supplied.
        /// </summary>
        public RosterImporterConfigControl GetConfigurationControl()
        {
            return null;
        }

        #endregion

        public TriggerType TriggerType
        {
            get
            {
                // A fixed value, consistent with StartListening and StopListening doing nothing.
                return TriggerType.Scheduled;
            }
        }

        public SyncMode SynchronizationMode
        {
            get { return SyncMode.Organization; }
        }

        public bool AllowFullCompare
        {
            // AllowFullCompare (true) and AllowChangeSet (false) agree with the attributes of the
            // same names on the embedded schema's root element.
            get { return true; }
        }

        public bool AllowChangeSet
        {
            get { return false; }
        }

        public string ImporterName
        {
            // Differs from the ImporterName and ConfiguredName written in the embedded schema,
            // which are both "PowerSchool8 File Data Importer".
            get { return "PowerSchool8 File Importer"; }
        }

        public string ConfiguredName
        {
            get { return "PowerSchool8File"; }
        }

        public int ImporterId
        {
            // The same number as the ImporterId attribute in the embedded schema.
            get { return 1008; }
        }

        #region IDataImporter Members

        /// <summary>
        /// Runs one import of the requested type over the four CSV files. Returns the inner
        /// importer's result, or false with m_last set if the schema importer fails or anything
        /// throws.
        /// </summary>
        public bool Execute(ImportType importType)
        {
            try
            {
                bool ret = true;

                XmlDocument doc = new XmlDocument();
                // The schema is reparsed from the string on each call, so the path rewriting below
                // changes only this copy. Repeated runs never stack folder prefixes, and
                // GetSchemaXmlDocument keeps returning bare file names.
                doc.LoadXml(xml);

                // Overwrites the schema's hard-coded Verbose="True" with the current property
                // value, so the settings file decides how verbose the import is.
                doc.DocumentElement.SetAttribute("Verbose", Verbose.ToString());

                // Only direct FileDataSource children of the root are rewritten. There are four:
                // teacher.csv, student.csv, course.csv and roster.csv.
                foreach (XmlElement element in doc.DocumentElement.SelectNodes("FileDataSource"))
                {
                    // With Folder="D:\imports" the teacher entry becomes "D:\imports\teacher.csv".
                    // A missing Folder attribute reads as an empty string and gives
                    // "\teacher.csv". If Prepare has not succeeded, m_config is null, this line
                    // throws, and the catch below returns false.
                    element.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + "\\" + element.GetAttribute("FilePath"));
                }

                // The using block disposes the inner importer on every exit, including the early
                // return on failure.
                using (SchemaDataImporter importer = new SchemaDataImporter(null, true, true))
                {
                    importer.Prepare(doc);
                    // The result is kept in ret so that a failure can stop the method before
                    // CleanUp.
                    ret = importer.Execute(importType);

                    if (!ret)
                    {
                        // The inner importer's own error is copied to m_last, so callers see it
                        // through this class's LastError.
                        m_last = importer.LastError;
                        return false;
                    }

                    // Runs only after a successful import; the failure path above returns before
                    // reaching it and relies on Dispose alone.
                    importer.CleanUp();
                }

                return ret;
            }
            catch (Exception e)
            {
                // Any exception, including a null m_config or a parse error, is reported, kept in
                // m_last and turned into false.
                ExceptionManager.ReportException(e);
                m_last = e;
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Mapping schema handed to SchemaDataImporter. Each FileDataSource names a CSV file and
        /// its FieldCount, and each Source Column in it is a field index below that count
        /// (teacher.csv has 4 fields, numbered 0 to 3). Translate tables turn codes into enum
        /// integers; for example Ethnicity maps both "A" and "2" to 1, and GradeLevel maps both
        /// "GD" and "12" to 12. In course.csv the four Term entries have If lists on column 8, and
        /// 13 appears in all four. Each roster Lookup of a Term lists columns 1,2,4,5 and a quoted
        /// term number, in the same order as the Term key's columns 2,3,6,7 and its number.
        /// </summary>
        string xml = @"<SchemaDataImporter ImporterName=""PowerSchool8 File Data Importer"" ConfiguredName=""PowerSchool8 File Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1008"" Verbose=""True"">
  <FileDataSource FilePath=""teacher.csv"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"" TrimSpaces=""False"">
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
  <FileDataSource FilePath=""student.csv"" FieldCount=""24"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"" TrimSpaces=""False"">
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
      <Property Name=""HomeRoom"">
        <Default Type=""String""></Default>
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
              <Value In=""A"" Out=""1"" />
              <Value In=""B"" Out=""2"" />
              <Value In=""H"" Out=""8"" />
              <Value In=""I"" Out=""9"" />
              <Value In=""W"" Out=""12"" />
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
        <Property Name=""BirthDate"">
          <Translate Type=""DateTime"">
            <Source Column=""8"" Type=""DateTime""></Source>
          </Translate>
        </Property>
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
            <Value In=""11"" Out=""11"" />
            <Value In=""12"" Out=""12"" />
            <Value In=""GD"" Out=""12"" />
            <Default Type=""String"">0</Default>
          </Translate>
        </Enum>
      </Property>
      <Property Name=""Campus"">
        <Campus>
          <Source Column=""10"" Type=""String""></Source>
        </Campus>
      </Property>
      <Property Name=""AdvisorId"">
        <Lookup Type=""StaffMember"" UniqueColumns=""11""></Lookup>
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
              <Value In=""0"" Out=""0"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""4"" Out=""4"" />
              <Value In=""5"" Out=""5"" />
              <Value In="" "" Out=""0"" />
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
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""MigrantStatus""> 
         <Enum Type=""dormevik.model.MigrantStatus"">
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
        <Property Name=""HomelessStatus""> 
         <Enum Type=""dormevik.model.HomelessStatus"">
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
      </Property>
    </Student>
  </FileDataSource>
  <FileDataSource FilePath=""course.csv"" FieldCount=""9"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"" TrimSpaces=""False"">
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
              <Value In=""13"" Out=""13"" />
              <Value In=""14"" Out=""14"" />
              <Value In=""15"" Out=""15"" />
              <Value In=""16"" Out=""16"" />
              <Value In=""17"" Out=""17"" />
              <Value In=""18"" Out=""18"" />
              <Value In=""19"" Out=""19"" />
              <Value In=""20"" Out=""20"" />
              <Value In=""21"" Out=""21"" />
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}_{4}"" UniqueColumns=""2,3,6,7,&quot;1&quot;"" If=""V:8:0,V:8:1,V:8:13,V:8:18"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}_{4}"" UniqueColumns=""2,3,6,7,&quot;2&quot;"" If=""V:8:0,V:8:2,V:8:13,V:8:19"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}_{4}"" UniqueColumns=""2,3,6,7,&quot;3&quot;"" If=""V:8:13,V:8:20"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}_{4}"" UniqueColumns=""2,3,6,7,&quot;4&quot;"" If=""V:8:13,V:8:21"">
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
  <FileDataSource FilePath=""roster.csv"" FieldCount=""6"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"" TrimSpaces=""False"">
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}_{5}"" UniqueColumns=""0,1,2,4,5,&quot;1&quot;"" If=""V:3:0,V:3:1,V:3:13,V:3:18"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;1&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}_{5}"" UniqueColumns=""0,1,2,4,5,&quot;2&quot;"" If=""V:3:0,V:3:2,V:3:13,V:3:19"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;2&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}_{5}"" UniqueColumns=""0,1,2,4,5,&quot;3&quot;"" If=""V:3:13,V:3:20"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;3&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}_{5}"" UniqueColumns=""0,1,2,4,5,&quot;4&quot;"" If=""V:3:13,V:3:21"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;4&quot;""></Lookup>
      </Property>
    </RosterEntry>
  </FileDataSource>
</SchemaDataImporter>";

        #region ISchemaHolder Members

        /// <summary>
        /// Returns a fresh parse of the embedded schema on each call, so callers can change it
        /// freely. The file paths stay bare names and Verbose stays "True", because the folder
        /// prefix and verbosity are applied only to Execute's own copy.
        /// </summary>
        public XmlDocument GetSchemaXmlDocument()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            return doc;
        }

        #endregion

        /// <summary>
        /// Empty; the only state, the settings document and its path, is released by CleanUp
        /// instead.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
