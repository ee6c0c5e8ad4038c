/*
 * Imports a regional roster from four delimited text files (teachers, students, courses and
 * roster) by handing a fixed embedded XML schema to a schema-driven import engine. Prepare loads a
 * configuration XML file whose root element supplies the Folder and Verbose attributes. Execute
 * then copies the embedded schema, stamps Verbose on it, and prefixes each data source's file name
 * with Folder. It passes the result to the engine's Prepare and Execute, and calls its CleanUp
 * only when the run succeeds. Prepare must succeed before Execute or Save, since both read the
 * loaded configuration, and every caught failure is kept for LastError.
 */
using System;
using System.Xml;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;
using DormeVik.Roster.Import;

namespace DormeVik.Connectors
{
    /// <summary>
    /// Summary description for Region10 Roster Importer.
    /// </summary>
    public class Region10RosterImporter : IDataImporter,  IDisposable, DormeVik.Roster.Import.ISchemaHolder
    {

        /// <summary>
        /// Loaded configuration document; null until Prepare succeeds, and again after a failed
        /// Prepare or after CleanUp. Execute reads Folder from it, so with it null Execute ends in
        /// its catch block and returns false.
        /// </summary>
        private XmlDocument m_config = null;
        /// <summary>
        /// Path Prepare loaded the configuration from; Save writes the document back to this same
        /// path.
        /// </summary>
        private string cFile = String.Empty;
        /// <summary>
        /// Most recent exception from Prepare, Save or Execute. No method here resets it, so a
        /// later success leaves an earlier error visible through LastError.
        /// </summary>
        private Exception m_last = null;
        /// <summary>
        /// Engine that does the actual file parsing and record matching; it is assigned once in the
        /// constructor and disposed in Dispose.
        /// </summary>
        private readonly DormeVik.Roster.Import.ISchemaDataImporter _schemaDataImporter;
        /// <summary>
        /// Verbose value used by the Verbose getter while no configuration is loaded, for example
        /// after CleanUp.
        /// </summary>
        private bool m_verbose;

        /// <summary>
        /// Each FileDataSource gives a relative file name, its field count, quote character and
        /// date format. Each entity's UniqueCompare has one placeholder per entry in UniqueColumns,
        /// in that order; RosterEntry, for instance, lists columns 0,1,2,4,5,3. Translate blocks
        /// pair raw column text with enum integers: GradeLevel maps both "12" and "GD" to 12, and
        /// most blocks end with a Default of 0, but Gender and TermType have none. Each Lookup
        /// names an entity type declared in an earlier data source. Master Position links a Section
        /// or Term to the Course or Section built from the same courses row.
        /// </summary>
        const string xml = @"<SchemaDataImporter ImporterName=""Region 10 Data Importer"" ConfiguredName=""Region 10 Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1092"" Verbose=""True"">
  <FileDataSource FilePath=""teachers.txt"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  <FileDataSource FilePath=""students.txt"" FieldCount=""24"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
              <Value In=""1"" Out=""1"" />
              <Value In=""0"" Out=""0"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""0"" Out=""0"" />
              <Value In=""2"" Out=""1"" />
              <Value In=""3"" Out=""1"" />
              <Value In=""4"" Out=""1"" />
              <Value In=""5"" Out=""1"" />
              <Value In="""" Out=""0"" />
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""ESL"">
          <Enum Type=""dormevik.model.ESLStatus"">
            <Translate Type=""Int32"">
              <Source Column=""17"" Type=""String""></Source>
              <Value In=""1"" Out=""1"" />
              <Value In=""0"" Out=""0"" />
              <Value In=""2"" Out=""1"" />
              <Value In=""3"" Out=""1"" />
              <Value In="""" Out=""0"" />
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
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
              <Value In=""Y"" Out=""1"" />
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
              <Value In=""99"" Out=""9"" />
              <Value In=""0"" Out=""0"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
              <Value In=""4"" Out=""4"" />
              <Value In=""5"" Out=""5"" />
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" If=""X:4"" UniqueColumns=""2,3,6,7,4"">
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
  <FileDataSource FilePath=""roster.txt"" FieldCount=""6"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
		/// The engine can be injected, for example in tests. When none is passed, a default
		/// SchemaDataImporter is built, so _schemaDataImporter is never null after construction.
		/// </summary>
		public Region10RosterImporter(DormeVik.Roster.Import.ISchemaDataImporter schemaDataImporter = null)
        {
            _schemaDataImporter = schemaDataImporter ?? new SchemaDataImporter(null, true, true);
        }

        /// <summary>
        /// Returns false rather than throwing. On success the configuration is kept for Execute,
        /// Save and the Verbose property.
        /// </summary>
        public bool Prepare(string configFile)
		{
			try 
			{
			    // Sets the current organization to a fixed identifier before anything is loaded.
			    // This happens even when the load below then fails.
			    var defaultOrganization = new Organization("11111111-1111-1111-1111-111111111111");
			    Organization.OverrideCurrentOrganization(defaultOrganization);
				cFile = configFile;
				m_config = new XmlDocument();
				m_config.Load(configFile);
				// Anything other than the exact text "False" turns verbose on.
				// XmlElement.GetAttribute returns an empty string for a missing attribute, so a
				// root with no Verbose attribute gives true.
				m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
			} 
			catch(Exception ex) 
			{
                // Reports the error, records it and drops any partly loaded document, so a later
                // Execute or Save fails instead of using stale configuration.
                ExceptionManager.ReportException(ex);
				m_last = ex;
				m_config = null;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Event-driven listening is not supported; runs happen through Execute on a schedule,
		/// matching TriggerType.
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
		/// Clears only the configuration and its path. m_last and m_verbose survive, and afterwards
		/// the Verbose getter falls back to m_verbose.
		/// </summary>
		public bool CleanUp()
		{
			m_config = null;
			cFile = String.Empty;
			return true;
		}

		/// <summary>
		/// Does no work: both arguments are ignored and the result is always true.
		/// </summary>
		public bool Create(string configFile, int importerId)
		{
			return true;
		}

		/// <summary>
		/// Writes the loaded configuration back to the file it came from, including any Verbose
		/// change made through the setter. If Prepare has not succeeded, m_config is null and the
		/// call ends in the catch block. Unlike Prepare and Execute, it stores the exception
		/// without passing it to ExceptionManager.
		/// </summary>
		public bool Save()
		{
			try 
			{
				m_config.Save(cFile);
				return true;		
			}
			catch(Exception ex) 
			{
				m_last = ex;
				return false;
			}
		}

		/// <summary>
		/// This importer offers no configuration control, so callers must handle null.
		/// </summary>
		public RosterImporterConfigControl GetConfigurationControl()
		{
			return null;
		}

		/// <summary>
		/// Exposes m_last, the latest exception kept by Prepare, Save or Execute.
		/// </summary>
		public Exception LastError
		{
			get 
			{
				return m_last;
			}
		}

		/// <summary>
		/// Fixed values that describe the importer to its host. They are hard-coded and are not
		/// read from the embedded schema's root attributes.
		/// </summary>
		public TriggerType TriggerType
		{
			get { return TriggerType.Scheduled; }
		}

		public SyncMode SynchronizationMode
		{
			get { return DormeVik.Roster.Import.SyncMode.Organization; }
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
			get { return "Region 10 Importer"; }
		}

		public string ConfiguredName
		{
			get { return "Region10"; }
		}

		public int ImporterId
		{
			get { return 1092; }
		}

        /// <summary>
        /// Reads through to the loaded configuration when there is one, so the Save path and
        /// Execute see the same value.
        /// </summary>
        public bool Verbose
        {
            get
            {
                // Needs the exact text "True": "true", "False" or a missing attribute all give
                // false. With no configuration loaded, the cached m_verbose is returned.
                return m_config != null ? m_config.DocumentElement.GetAttribute("Verbose") == "True" ? true : false :
                m_verbose;
            }
            // Updates the cache and, when a configuration is loaded, the root attribute as well.
            // The value then survives CleanUp and is written to disk by Save.
            set
            {
                m_verbose = value;
                if (m_config != null)
                    m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
            }
        }

        /// <summary>
        /// Each run parses a fresh copy of the embedded schema, so the file-path rewriting below
        /// never stacks across runs.
        /// </summary>
        public bool Execute(ImportType importType)
		{
			try
			{
				bool result = true;
                var xDoc = new System.Xml.XmlDocument();
                xDoc.LoadXml(xml);
                // Replaces the schema's own Verbose="True" with the importer's current setting.
                xDoc.DocumentElement.SetAttribute("Verbose", this.Verbose.ToString());
                foreach (XmlElement element in xDoc.DocumentElement.SelectNodes("FileDataSource"))
                {
                    // Joins the configured folder and the relative name with a backslash: Folder
                    // "D:\Imports" and "students.txt" give "D:\Imports\students.txt". A missing
                    // Folder attribute reads as an empty string, giving "\students.txt".
                    element.SetAttribute("FilePath",
                        m_config.DocumentElement.GetAttribute("Folder") + @"\" + element.GetAttribute("FilePath"));
                }
			    // The engine is given the rewritten document first and then run with the requested
			    // import type.
			    _schemaDataImporter.Prepare(xDoc);
				result = _schemaDataImporter.Execute(importType);

				// A failed run copies the engine's own error into LastError and returns early, so
				// CleanUp is skipped.
				if (!result)
				{
					m_last = _schemaDataImporter.LastError;
					return false;
				}

				// The engine is cleaned up only after a successful run.
				_schemaDataImporter.CleanUp();

				return result;
			}
			catch(Exception ex)
			{
                // Exceptions from parsing the schema, from a missing configuration or from the
                // engine are reported and recorded, and the method returns false instead of
                // throwing.
                ExceptionManager.ReportException(ex);
				m_last = ex;
				return false;
			}
		}

        /// <summary>
        /// Returns the embedded schema as written, with relative file names and Verbose="True". It
        /// is parsed anew on each call, so callers can change it without affecting Execute.
        /// </summary>
        public XmlDocument GetSchemaXmlDocument()
        {
            XmlDocument result = new XmlDocument();
            result.LoadXml(xml);
            return result;
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes the engine, whether it was created by the constructor or injected, so an
        /// injected engine must not be used after this call.
        /// </summary>
        public void Dispose()
        {
            _schemaDataImporter?.Dispose();
        }

        #endregion
    }

}
