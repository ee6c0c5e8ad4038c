/*
 * Imports a fixed roster layout of four delimited text files by handing an embedded schema
 * document to SchemaDataImporter. Prepare loads an XML configuration whose root carries the
 * Verbose flag and the Folder that holds the files, and it also sets the current organization.
 * Execute then parses a fresh copy of the embedded schema, stamps in the verbose setting, puts the
 * Folder in front of each file path and runs the schema importer. Prepare, Save and Execute catch
 * exceptions, keep them in m_last for LastError and return false instead of throwing. Execute and
 * Save read m_config, so they work only after a successful Prepare and before CleanUp.
 */
using System;
using DormeVik.Roster.Import;
using System.Xml;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;
using System.Web;

namespace DormeVik.Connectors
{
    /// <summary>
    /// Implements IDataImporter as a scheduled, organization-wide importer that allows full compare
    /// but not change sets. Several interface members return fixed values or do nothing.
    /// </summary>
    class GarlatroRosterImporter : IDataImporter, IDisposable
    {
        /// <summary>
        /// Cached verbose flag, used when no configuration document is loaded; set by Prepare and
        /// by the Verbose setter.
        /// </summary>
        bool m_verbose;

        /// <summary>
        /// Returns false, with the exception in LastError, if the file cannot be loaded or parsed.
        /// m_config is then null, so Save and Execute fail until a later Prepare succeeds.
        /// </summary>
        public bool Prepare(string configFile)
        {
            try
            {
                // The current organization is overridden with one built from a fixed identifier
                // before the configuration is read, so the override stays in place even when
                // loading then fails.
                Organization org = new Organization("11111111-1111-1111-1111-111111111111");
                Organization.OverrideCurrentOrganization(org);
                // The path is kept so Save can write the configuration back to the same file.
                cFile = configFile;
                m_config = new XmlDocument();
                m_config.Load(configFile);
                // Any value other than exactly "False" turns verbose on, including a missing
                // attribute (GetAttribute returns an empty string); e.g. Verbose="false" in
                // lowercase still gives true.
                m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
            }
            catch (Exception e)
            {
                ExceptionManager.ReportException(e);
                m_last = e;
                m_config = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false without doing anything; TriggerType reports Scheduled.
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
        /// Drops the loaded configuration. Afterwards Verbose falls back to m_verbose, and Save and
        /// Execute fail until Prepare runs again.
        /// </summary>
        public bool CleanUp()
        {
            m_config = null;
            cFile = string.Empty;
            return true;
        }

        /// <summary>
        /// Ignores its arguments and reports success.
        /// </summary>
        public bool Create(string configFile, int importerId)
        {
            return true;
        }

        /// <summary>
        /// Writes the configuration back to the file Prepare loaded, including any Verbose change
        /// made through the setter. A null m_config or an empty path makes the save throw; the
        /// exception is stored for LastError and false is returned, without passing it to
        /// ExceptionManager.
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
        /// No configuration control is offered; callers receive null.
        /// </summary>
        public RosterImporterConfigControl GetConfigurationControl()
        {
            return null;
        }

        /// <summary>
        /// Holds the last exception caught by Prepare, Save or Execute, or the schema importer's
        /// LastError after a failed run. A later success does not clear it.
        /// </summary>
        public Exception LastError
        {
            get { return m_last; }
        }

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
            get { return "Garlatro Importer"; }
        }

        public string ConfiguredName
        {
            get { return "Garlatro"; }
        }

        /// <summary>
        /// Matches the ImporterId attribute in the embedded schema.
        /// </summary>
        public int ImporterId
        {
            get { return 1074; }
        }

        /// <summary>
        /// When a configuration is loaded, its root attribute decides, and only the exact text
        /// "True" counts. Otherwise the cached m_verbose is returned.
        /// </summary>
        public bool Verbose
        {
            get 
            {
                if (m_config != null)
                {
                    if (m_config.DocumentElement.GetAttribute("Verbose") == "True")
                        return true;
                    else return false;
                }
                else return m_verbose;
            }
            // Updates the cache and, if a configuration is loaded, the root attribute.
            // bool.ToString writes "True" or "False", which both Prepare and the getter read back
            // correctly. The change reaches disk only through Save.
            set
            {
                m_verbose = value;
                if (m_config != null)
                    m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
            }
        }

        /// <summary>
        /// Builds the run schema from the embedded template on each call, so earlier runs leave no
        /// trace in it. Returns false with LastError set if any step throws or the schema importer
        /// reports failure.
        /// </summary>
        public bool Execute(ImportType importType)
        {
            try
            {
                bool result = true;
                XmlDocument master = new XmlDocument();
                master.LoadXml(xml);
                // Replaces the template's Verbose="True" with the current setting, which comes
                // from the configuration when one is loaded.
                master.DocumentElement.SetAttribute("Verbose", Verbose.ToString());
                // A relative name in SelectNodes matches only the root's direct FileDataSource
                // children, which are the four file sources of the template.
                foreach (XmlElement element in master.DocumentElement.SelectNodes("FileDataSource"))
                {
                    // Joins the two parts with a literal backslash; e.g. Folder "D:\Roster" and
                    // "Students.txt" give "D:\Roster\Students.txt". If m_config is null this line
                    // throws, and the catch below returns false.
                    element.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + "\\" + element.GetAttribute(("FilePath")));
                }
                // The using block disposes the importer on every exit, including the early return
                // after a failed run.
                using (SchemaDataImporter importer = new SchemaDataImporter(null, true, true))
                {
                    // The importer takes the schema in Prepare before Execute runs.
                    importer.Prepare(master);
                    result = importer.Execute(importType);
                    if (!result)
                    {
                        // On failure the importer's own error is passed on, and the method returns
                        // before CleanUp; disposal still happens through the using block.
                        m_last = importer.LastError;
                        return false;
                    }
                    importer.CleanUp();
                }

                return result;
            }
            catch (Exception e)
            {
                ExceptionManager.ReportException(e);
                m_last = e;
                return false;
            }
        }

        /// <summary>
        /// Parses the template into a new document on each call, so callers can change the result
        /// without affecting Execute.
        /// </summary>
        public XmlDocument GetSchemaXmlDocument()
        {
            XmlDocument result = new XmlDocument();
            result.LoadXml(xml);
            return result;
        }

        /// <summary>
        /// Loaded configuration. It is null before Prepare, after a failed Prepare and after
        /// CleanUp.
        /// </summary>
        private XmlDocument m_config = null;
        private string cFile = string.Empty;
        /// <summary>
        /// Backing field for LastError.
        /// </summary>
        private Exception m_last = null;
        /// <summary>
        /// Embedded import schema. Teachers.txt (4 columns) yields staff keyed on column 1.
        /// Students.txt (23) yields students keyed on column 0, whose advisor is a staff lookup on
        /// column 11. Each row of Courses and Sections.txt (9) yields a Course, a Section and a
        /// Term, linked through Master numbers and Master Position. Roster.txt (6) joins a student
        /// from column 0 with a term from columns 1-5. Columns count from 0, and each UniqueCompare
        /// has one placeholder per UniqueColumns entry. Translate tables map codes to enum
        /// integers; e.g. grade "KG" becomes 0, and both "12" and "GD" become 12.
        /// </summary>
        private string xml = @"<SchemaDataImporter ImporterName=""Garlatro Data Importer"" ConfiguredName=""Garlatro Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1074"" Verbose=""True"">
  <FileDataSource FilePath=""Teachers.txt"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  <FileDataSource FilePath=""Students.txt"" FieldCount=""23"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
      <Property Name=""RTIStatus"">
          <Enum Type=""dormevik.model.RTIStatus"">
            <Translate Type=""Int32"">
              <Source Column=""22"" Type=""String""></Source>
              <Value In=""N"" Out=""0"" />
              <Value In=""Y"" Out=""4"" />
              <Value In=""n"" Out=""0"" />
              <Value In=""y"" Out=""4"" />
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
              <Value In=""H"" Out=""8"" />
              <Value In=""B"" Out=""2"" />
              <Value In=""W"" Out=""12"" />
              <Value In=""I"" Out=""9"" />
              <Value In=""P"" Out=""10"" />
              <Value In=""A"" Out=""1"" />
              <Value In=""T"" Out=""14"" />
              <Value In="""" Out=""0"" />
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
    <Section UniqueCompare=""{0}{1}{2}{3}"" UniqueColumns=""2,3,6,7"" Master=""2"" SkipDuplicate=""False"">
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" UniqueColumns=""2,3,6,7,4"">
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
  <FileDataSource FilePath=""Roster.txt"" FieldCount=""6"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <RosterEntry UniqueCompare=""{0}{1}{2}{3}{4}{5}"" UniqueColumns=""0,1,2,4,5,3"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,3""></Lookup>
      </Property>
    </RosterEntry>
  </FileDataSource>
</SchemaDataImporter>";
 

        /// <summary>
        /// Empty, because the class holds no disposable member; the schema importer is disposed
        /// inside Execute.
        /// </summary>
        public void Dispose()
        {
            
        }
    }
}
