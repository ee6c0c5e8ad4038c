/*
 * Imports staff, students, courses, sections, terms and roster entries from four CSV files by
 * handing an embedded mapping document to SchemaDataImporter. Prepare must run first: it loads a
 * per-install XML config whose Folder attribute locates the files and whose Verbose attribute is
 * passed on to the schema importer. Execute then copies the embedded mapping, points each
 * FileDataSource at that folder and delegates the whole run. Save writes the config back, and
 * CleanUp drops it. Errors are caught and reported as a false return plus LastError rather than
 * thrown.
 */
using System;
using System.Xml;
using System.Data.SqlClient;

using DormeVik;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Connectors;
using DormeVik.Roster.Import;

namespace DormeVik.Connectors
{
	public class DiscoveryRosterImporter : IDataImporter, IDisposable
	{
		public DiscoveryRosterImporter() : base()
		{
	
		}

		/// <summary>
		/// Null before Prepare, after a failed Prepare and after CleanUp. Execute and Save both
		/// need it loaded.
		/// </summary>
		private XmlDocument m_config = null;
		/// <summary>
		/// Path the config was loaded from; Save writes back to this same file.
		/// </summary>
		private string cFile = string.Empty;
		/// <summary>
		/// Holds the latest exception from Prepare, Save or Execute, including a copied
		/// SchemaDataImporter error. It is never cleared on success, so check the bool result
		/// first.
		/// </summary>
		private Exception m_last = null;
		/// <summary>
		/// Read by the Verbose getter only while m_config is null.
		/// </summary>
		private bool m_verbose = false;

		public bool Prepare(string configFile)
		{
			try
			{
				// The current organization is switched to a fixed id before the config is read, so
				// the override stays in effect even if loading the file then fails.
				Organization org = new Organization("11111111-1111-1111-1111-111111111111");
				Organization.OverrideCurrentOrganization(org);
				
				cFile = configFile;

				m_config = new XmlDocument();
				m_config.Load(configFile);
                // Any value other than exactly "False" sets m_verbose to true, including a missing
                // attribute, because GetAttribute then returns an empty string.
                m_verbose = (m_config.DocumentElement.GetAttribute("Verbose") != "False");
			}
			catch(Exception ex)
			{
				DormeVik.Exceptions.ExceptionManager.ReportException(ex);
				this.m_last = ex;
				// Clearing m_config makes a later Execute or Save fail rather than use a partly
				// loaded document.
				this.m_config = null;
				return false;
			}

			
			return true;
		}

		/// <summary>
		/// Returns false because this importer only runs on a schedule, in line with
		/// TriggerType.Scheduled below.
		/// </summary>
		public bool StartListening()
		{
			// this connector cannot listen for changes
			return false;
		}

		
		public bool StopListening()
		{
			// this connector cannot listen for changes
			return false;
		}

		/// <summary>
		/// Drops the loaded config and path but keeps LastError and the organization override.
		/// Prepare must run again before Execute or Save can succeed.
		/// </summary>
		public bool CleanUp()
		{
			this.m_config = null;
			this.cFile = string.Empty;
			return true;
		}

		public bool Create(string configFile, int importerId)
		{
			return true;
		}

		public bool Save()
		{	
			try
			{
				// After CleanUp or a failed Prepare, m_config is null, so this throws and the
				// catch turns it into a false return. Unlike Prepare and Execute, this exception
				// is stored but not passed to ExceptionManager.
				m_config.Save(this.cFile);
			}
			catch(Exception ex)
			{
				this.m_last = ex;
				return false;
			}

			return true;
		}

		public RosterImporterConfigControl GetConfigurationControl()
		{
			return null;
		}
		
		public Exception LastError
		{ 
			get { return m_last; }
		}

		public TriggerType TriggerType
		{
			get{ return TriggerType.Scheduled; }
		}

		public SyncMode SynchronizationMode
		{ 
			get { return SyncMode.Organization; }
		}

		public bool AllowFullCompare
		{ 
			get { return true; }
		}
		/// <summary>
		/// Together with AllowFullCompare being true, this leaves only full comparisons. The
		/// embedded mapping declares the same two flags.
		/// </summary>
		public bool AllowChangeSet
		{
			get { return false; }
		}
		
		public string ImporterName
		{
			get { return "Discovery Importer"; }
		}

		/// <summary>
		/// DataImporterRegistry files this importer under this key. The ConfiguredName attribute
		/// inside the embedded mapping reads "Discovery Data Importer" instead.
		/// </summary>
		public string ConfiguredName
		{
			get { return "Discovery"; }
		}

		public int ImporterId
		{
			// Matches the ImporterId attribute in the embedded mapping.
			get { return 1048; }
		}

        public bool Verbose
        {
            get
            {
                // While a config is loaded, only the exact text "True" counts. A missing attribute
                // therefore reads as false here, even though Prepare set m_verbose to true for the
                // same file.
                if (m_config != null)
                {
                    if (m_config.DocumentElement.GetAttribute("Verbose") == "True")
                        return true;
                    else
                        return false;
                }
                else
                {
                    return m_verbose;
                }
            }
            set
            {
                // bool.ToString writes "True" or "False", the exact strings the getter and Prepare
                // test for, so a value set here reads back unchanged.
                m_verbose = value;
                if (m_config != null)
                    m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
            }
        }

		public bool Execute(ImportType importType)
		{	  
			try
			{
				bool ok = true;

				XmlDocument doc = new XmlDocument();
				// Parsing the string on every run gives a fresh document, so the Verbose and path
				// edits below never build up across runs.
				doc.LoadXml(xml);

                // Replaces the Verbose="True" baked into the mapping with this importer's current
                // setting.
                doc.DocumentElement.SetAttribute("Verbose", Verbose.ToString());

				// A bare element name selects only direct FileDataSource children of the root,
				// which is where all four sources sit.
				foreach(XmlElement element in doc.DocumentElement.SelectNodes("FileDataSource"))
				{
                    // Prefixes each file name with the configured folder and a backslash. For
                    // example, Folder "Exports" turns "teachers.csv" into "Exports\teachers.csv".
                    // A missing Folder gives "\teachers.csv", and a folder ending in a backslash
                    // gives a doubled one. If Prepare has not loaded m_config, this throws and
                    // Execute returns false.
                    element.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + "\\" + element.GetAttribute("FilePath"));
				}

				using(SchemaDataImporter danni = new SchemaDataImporter(null, true, true))
				{
					
					// The bool from Prepare is not checked here; only the result of Execute
					// decides the outcome.
					danni.Prepare(doc);
					ok = danni.Execute(importType);
				
					// On failure the schema importer's error is copied into LastError and its
					// CleanUp is skipped, though the using block still disposes it.
					if(ok == false)
					{
						this.m_last = danni.LastError;
						return false;
					}

					danni.CleanUp();
				}

				// Reached only when ok is true, since a false result has already returned above.
				return ok;
				
			}
			catch(Exception ex)
			{
				DormeVik.Exceptions.ExceptionManager.ReportException(ex);
				this.m_last = ex;
				return false;
			}
		}

		/// <summary>
		/// Builds a new document on each call, so callers can change it without altering the
		/// mapping Execute parses.
		/// </summary>
		public XmlDocument GetSchemaXmlDocument()
		{
			System.Xml.XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			return doc;
		}


        #region IDisposable Members

        public void Dispose()
        {
        
        }

        #endregion

        /// <summary>
        /// Mapping read by SchemaDataImporter: four CSV sources, each with a FieldCount, feeding
        /// StaffMember, Student, Course/Section/Term and RosterEntry records. Translate blocks turn
        /// source codes into enum numbers through In/Out pairs and fall back to Default where one
        /// is given. For example, grade "KG" becomes 0, and both "12" and "GD" become 12. Master
        /// positions let Section and Term point at the Course and Section from the same row. Each
        /// Lookup names a type whose source file appears earlier in this document, and
        /// UniqueColumns picks the columns that identify a record.
        /// </summary>
        private string xml = @"<SchemaDataImporter ImporterName=""Discovery Data Importer"" ConfiguredName=""Discovery Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1048"" Verbose=""True"">
  <FileDataSource FilePath=""teachers.csv"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  <FileDataSource FilePath=""Students.csv"" FieldCount=""22"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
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
  <FileDataSource FilePath=""course_section.csv"" FieldCount=""9"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  <FileDataSource FilePath=""roster.csv"" FieldCount=""6"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
	}
}
