/*
 * Runs a roster import from a fixed XML mapping built into the class. Prepare loads the caller's
 * configuration file into m_config and records the path, the verbose flag and any failure. Execute
 * parses a fresh copy of the built-in mapping and copies the configuration's ConnectionString and
 * the current Verbose value onto it. It then hands the copy to a SchemaDataImporter and runs it.
 * Prepare must succeed before Save or Execute, because both read m_config. Exceptions are caught
 * inside each method, stored for LastError and reported as false.
 */
using System;
using System.Xml;
using DormeVik.Roster;
using DormeVik.Roster.Import;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;

namespace DormeVik.Connectors
{
    /// <summary>
    /// Importer that supplies its own mapping and takes only a connection string and a verbose flag
    /// from its configuration file; the listening, creation and configuration-control members are
    /// fixed stubs.
    /// </summary>
    public class ZangleRosterImporter : IDataImporter
    {

        /// <summary>
        /// Holds the configuration loaded by Prepare. It is null before Prepare, after a failed
        /// Prepare and after CleanUp, and Save and Execute both dereference it.
        /// </summary>
        private XmlDocument m_config = null;
        /// <summary>
        /// Path given to Prepare and reused by Save as the write target. CleanUp resets it to
        /// empty.
        /// </summary>
        private string cFile = string.Empty;
        /// <summary>
        /// Most recent exception caught by Prepare, Save or Execute, or copied from the inner
        /// importer. No method resets it, so a later success leaves the earlier exception in
        /// LastError.
        /// </summary>
        private Exception m_last = null;
        /// <summary>
        /// Verbose value used while no configuration is loaded, set by Prepare and by the Verbose
        /// setter.
        /// </summary>
        private bool m_verbose = false;

        /// <summary>
        /// Mapping template with four MSSQLDataSource queries: staff, students, courses with
        /// sections and terms, and roster entries. Every Lookup names a type mapped by an earlier
        /// source. Each UniqueCompare has one placeholder per UniqueColumns entry, for example
        /// Course "{0}{1}{2}" with columns 2,6,7. Term extends Section's key 2,3,6,7 with column 4,
        /// and RosterEntry's Term lookup uses five roster columns, 1,2,4,5,3, to match that
        /// five-part key. Translate blocks map In strings to Out numbers. In GradeLevel, "K" and
        /// "0" both give 0, and "GD" gives 12 like "12". EconomicDisadvantage lists zero-padded
        /// inputs, so "1" matches no In value there.
        /// </summary>
        private readonly string xml = @"<SchemaDataImporter ImporterName=""Zangle Data Importer"" ConfiguredName=""Zangle Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1068"" Verbose=""True"">
  <MSSQLDataSource QueryString=""SELECT * FROM evrotra_teachers;"">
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
  </MSSQLDataSource>
  <MSSQLDataSource QueryString=""SELECT * FROM evrotra_students;"">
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
              <Value In=""1"" Out=""9"" />
              <Value In=""2"" Out=""1"" />
              <Value In=""3"" Out=""2"" />
              <Value In=""4"" Out=""8"" />
              <Value In=""5"" Out=""12"" />
              <Value In=""6"" Out=""10"" />
              <Value In=""7"" Out=""14"" />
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
            <Value In=""-2"" Out=""-2"" />
            <Value In=""-1"" Out=""-1"" />
            <Value In=""K"" Out=""0"" />
            <Value In=""0"" Out=""0"" />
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
              <Value In=""N"" Out=""0"" />
              <Value In=""Y"" Out=""1"" />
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
              <Value In=""Y"" Out=""6"" />
              <Value In=""6"" Out=""6"" />
              <Value In=""7"" Out=""7"" />
              <Value In=""8"" Out=""8"" />
              <Value In=""9"" Out=""9"" />
              <Value In=""N"" Out=""0"" />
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
              <Value In=""0"" Out=""0"" />
              <Value In=""C"" Out=""1"" />
              <Value In=""1"" Out=""1"" />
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
      </Property>
    </Student>
  </MSSQLDataSource>
  <MSSQLDataSource QueryString=""SELECT * FROM evrotra_courses;"">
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
              <Source Column=""4"" Type=""String""></Source>
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""1"" />
              <Value In=""3"" Out=""1"" />
              <Value In=""4"" Out=""1"" />
              <Value In=""5"" Out=""1"" />
              <Value In=""6"" Out=""1"" />
              <Value In=""7"" Out=""1"" />
              <Value In=""8"" Out=""1"" />
              <Default Type=""Int32"">22</Default>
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
  </MSSQLDataSource>
  <MSSQLDataSource QueryString=""SELECT * FROM evrotra_rosters;"">
    <RosterEntry UniqueCompare=""{0}{1}{2}{3}{4}{5}"" UniqueColumns=""0,1,2,4,5,3"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,3""></Lookup>
      </Property>
    </RosterEntry>
  </MSSQLDataSource>
</SchemaDataImporter>";

        /// <summary>
        /// Loads the configuration file and derives the verbose flag from it. It returns false,
        /// with the exception stored and reported, if anything fails.
        /// </summary>
        public bool Prepare(string configFile)
        {
            try
            {
                // Installs an Organization built from a fixed identifier as the current one. This
                // happens before the file is loaded, so the override stays in place even when the
                // load then fails.
                Organization testOrg = new Organization("11111111-1111-1111-1111-111111111111");
                Organization.OverrideCurrentOrganization(testOrg);
                cFile = configFile;
                m_config = new XmlDocument();
                // Throws on a missing or malformed file, which sends control to the catch block
                // below.
                m_config.Load(configFile);
                // Any value except exactly "False" turns verbose on, including a missing
                // attribute, because GetAttribute returns an empty string in that case.
                m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
            }
            catch (Exception ex)
            {
                ExceptionManager.ReportException(ex);
                m_last = ex;
                // Clears the configuration so a partly loaded document is never used by Save or
                // Execute.
                m_config = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both listening methods report false because this importer only supports the Scheduled
        /// trigger.
        /// </summary>
        public bool StartListening() { return false; }
        public bool StopListening() { return false; }
        /// <summary>
        /// Drops the loaded configuration and path, so Prepare must run again before Save or
        /// Execute.
        /// </summary>
        public bool CleanUp() { m_config = null; cFile = string.Empty; return true; }
        /// <summary>
        /// Returns true without writing any file, so no default configuration is created.
        /// </summary>
        public bool Create(string configFile, int importerId) { return true; }
        /// <summary>
        /// Writes the loaded configuration, including any Verbose change made through the setter,
        /// back to the path given to Prepare.
        /// </summary>
        public bool Save()
        {
            try
            {
                // If Prepare failed or CleanUp ran, m_config is null. This call then throws, and
                // the catch turns that into false.
                m_config.Save(cFile);
                return true;
            }
            catch (Exception ex)
            {
                // Unlike Prepare and Execute, Save stores the exception without passing it to
                // ExceptionManager.
                m_last = ex;
            }
            return false;
        }

        /// <summary>
        /// Returns null, so this importer offers no configuration control.
        /// </summary>
        public RosterImporterConfigControl GetConfigurationControl() { return null; }

        public Exception LastError { get { return m_last; } }
        /// <summary>
        /// The trigger, sync mode and the two compare flags are constants. AllowFullCompare and
        /// AllowChangeSet equal the template's root attributes.
        /// </summary>
        public TriggerType TriggerType { get { return TriggerType.Scheduled; } }
        public SyncMode SynchronizationMode { get { return SyncMode.Organization; } }
        public bool AllowFullCompare { get { return true; } }
        public bool AllowChangeSet { get { return false; } }

        public string ImporterName => "Zangle Importer";

        public string ConfiguredName
        {
            get => "Zangle";
        }

        /// <summary>
        /// Same number as the template's ImporterId attribute.
        /// </summary>
        public int ImporterId => 1068;

        /// <summary>
        /// Reads from the loaded configuration when there is one, otherwise from m_verbose. The
        /// setter updates both.
        /// </summary>
        public bool Verbose
        {
            get
            {
                if (m_config != null)
                {
                    // Only exactly "True" counts here. A missing attribute or "true" in lower case
                    // gives false, unlike the looser rule Prepare applies to m_verbose.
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
                m_verbose = value;
                // bool.ToString writes "True" or "False", the exact strings the getter compares
                // against, so a value set here reads back unchanged.
                if (m_config != null)
                    m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
            }
        }

        /// <summary>
        /// Builds the run-time mapping from the template and the loaded configuration, then
        /// delegates the import of the given type to a SchemaDataImporter.
        /// </summary>
        public bool Execute(ImportType importType)
        {
            try
            {
                bool _ret = true;
                // Parses a new document on every call so the template string is never modified.
                // Changes made below apply only to this run.
                XmlDocument _doc = new XmlDocument();
                _doc.LoadXml(xml);
                // Replaces the template's hard-coded Verbose="True" with the current Verbose
                // value.
                _doc.DocumentElement.SetAttribute("Verbose", Verbose.ToString());
                foreach (XmlElement source in _doc.DocumentElement.SelectNodes(@"MSSQLDataSource"))
                {
                    // Every data source gets the same connection string. A configuration without
                    // that attribute yields an empty string, and a null m_config throws into the
                    // catch below.
                    source.SetAttribute("ConnectionString", m_config.DocumentElement.GetAttribute("ConnectionString"));
                }
                using (SchemaDataImporter importer = new SchemaDataImporter(null, true, true))
                {
                    // The inner importer receives the prepared document directly, so this class's
                    // own configuration file is never passed on.
                    importer.Prepare(_doc);
                    _ret = importer.Execute(importType);
                    if (!_ret)
                    {
                        // Copies the inner importer's error so callers see it through this class's
                        // LastError. The early return skips CleanUp, but the using block still
                        // disposes the importer.
                        m_last = importer.LastError;
                        return false;
                    }
                    importer.CleanUp();
                }

                // Reaching this line means the inner Execute returned true.
                return _ret;
            }
            catch (Exception ex)
            {
                ExceptionManager.ReportException(ex);
                m_last = ex;
                // Exceptions from parsing, from the connection-string step or from the inner
                // importer are reported and stored, then turned into false.
                return false;
            }
        }
        /// <summary>
        /// Returns a freshly parsed copy of the template, so callers may change it freely. It has
        /// no connection string and keeps the template's Verbose value.
        /// </summary>
        public XmlDocument GetSchemaXmlDocument()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        /// <summary>
        /// Holds no resources that need releasing here; CleanUp is what drops the loaded
        /// configuration.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
