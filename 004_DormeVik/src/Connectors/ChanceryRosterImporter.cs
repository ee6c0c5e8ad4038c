/*
 * Runs a scheduled roster import from four CSV exports by handing a built-in XML schema to an
 * ISchemaDataImporter. Prepare must be called first. It installs a fixed organization override and
 * loads a config XML file whose root element supplies the Folder and Verbose attributes. Execute
 * then parses a fresh copy of the embedded schema, stamps the current Verbose value onto it, and
 * prefixes every FileDataSource path with the configured Folder. It then hands preparation and the
 * run to the wrapped importer. Save writes the config back, CleanUp forgets it, Dispose releases
 * the wrapped importer, and caught failures are kept in LastError.
 */
using System;
using System.Xml;
using DormeVik.Connectors;
using DormeVik.Roster.Import;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;

namespace DormeVik.Connectors
{
	/// <summary>
	/// Keeps only configuration state of its own. All reading of the CSV files happens inside the
	/// wrapped ISchemaDataImporter, and most interface members are answered with constants.
	/// </summary>
	public class ChanceryRosterImporter : IDataImporter, IDisposable, ISchemaHolder
	{
		/// <summary>
		/// Set once in the constructor and reused by every Execute call. Dispose passes disposal on
		/// to it.
		/// </summary>
		private readonly ISchemaDataImporter _schemaDataImporter;
		
		/// <summary>
		/// A caller may supply its own implementation. With none, the default argument null leads
		/// to a SchemaDataImporter built with fixed arguments.
		/// </summary>
		public ChanceryRosterImporter(ISchemaDataImporter schemaDataImporter = null)
		{
			_schemaDataImporter = schemaDataImporter ?? new SchemaDataImporter(null, true, true);
		}
		
		/// <summary>
		/// Loaded config whose root holds Folder and Verbose. It is null until Prepare succeeds,
		/// and null again after CleanUp or a failed Prepare. Save, Execute and the Verbose getter
		/// all depend on whether it is set.
		/// </summary>
		private XmlDocument m_config = null;
		/// <summary>
		/// Cached Verbose value, returned by the getter only while no config is loaded. Prepare and
		/// the setter both update it.
		/// </summary>
		private bool m_verbose;
		/// <summary>
		/// Path given to Prepare, which Save writes back to. CleanUp resets it to empty.
		/// </summary>
		private string cFile = string.Empty;
		/// <summary>
		/// Most recent failure, exposed through LastError. It is assigned only on failure paths, so
		/// a later success does not clear it.
		/// </summary>
		private Exception m_last = null;
		/// <summary>
		/// Returns true once the config file has loaded. On any exception it reports and stores the
		/// error, leaves m_config null and returns false.
		/// </summary>
		public bool Prepare(string configFile)
		{
			try
			{
				// install test organization
				Organization o = new Organization("11111111-1111-1111-1111-111111111111");
				// Applied before the file is read, so the override remains in effect even when
				// loading fails below.
				Organization.OverrideCurrentOrganization(o);
				
				// Assigned before Load, so a failed load still leaves this path in place while
				// m_config is null.
				cFile = configFile;
				m_config = new XmlDocument();
				m_config.Load(configFile);
                
                // Anything other than the exact text False counts as verbose. A missing attribute,
                // where GetAttribute returns an empty string, gives true, and so does a lowercase
                // false.
                m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
            }
			catch(Exception ex)
			{
				// Reported before being stored; Save, by contrast, only stores its error.
				ExceptionManager.ReportException(ex);
				m_last = ex;
				m_config = null;
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Both return false and do nothing; runs go through Execute, matching the Scheduled
		/// trigger type below.
		/// </summary>
		public bool StartListening() { return false; }
		public bool StopListening() { return false; }
		/// <summary>
		/// Drops the loaded config and its path, but not the wrapped importer or m_last. Afterwards
		/// Verbose falls back to m_verbose, and Execute or Save need a new Prepare.
		/// </summary>
		public bool CleanUp()
		{
			m_config = null;
			cFile = string.Empty;
			return true;
		}
		/// <summary>
		/// Ignores both arguments and reports success.
		/// </summary>
		public bool Create(string configFile, int importerId) { return true; }

		/// <summary>
		/// Writes the loaded config back to the path Prepare used, including any Verbose change
		/// made through the setter. Any exception, such as when no config is loaded, is stored in
		/// m_last and gives false without going to ExceptionManager.
		/// </summary>
		public bool Save()
		{
			try
			{
				m_config.Save(cFile);
			}
			catch(Exception ex)
			{
				m_last = ex;
				return false;
			}
			return true;
		}
		public RosterImporterConfigControl GetConfigurationControl()
		{
      
			//read only it is an xml file
			return null;
		}
		
		/// <summary>
		/// Holds the latest failure from Prepare, Save or Execute, including one copied from the
		/// wrapped importer.
		/// </summary>
		public Exception LastError {get{return m_last;}}
        public TriggerType TriggerType => TriggerType.Scheduled;
        public SyncMode SynchronizationMode => SyncMode.Organization;

        public bool AllowFullCompare => true;

        public bool AllowChangeSet => false;

        public string ImporterName => "Chancery Importer";

        public string ConfiguredName => "Chancery";

        /// <summary>
        /// Same value as the ImporterId attribute on the embedded schema root.
        /// </summary>
        public int ImporterId => 1008;

        /// <summary>
        /// While a config is loaded, its root attribute decides and only the exact text True reads
        /// as true, so an absent attribute or a lowercase true reads as false. With no config, the
        /// cached m_verbose is returned.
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
			// Updates the cache and, when a config is loaded, its root attribute. The attribute is
			// written as bool.ToString text, True or False, which the getter then reads back
			// exactly. Save is needed to keep the change on disk.
			set
			{
				m_verbose = value;
				if(m_config != null)
					m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
			}
		}
		
		/// <summary>
		/// Embedded import schema listing four CSV files, each a FileDataSource with its field
		/// count, quote character and MM/dd/yyyy date format. teacher.csv feeds staff, student.csv
		/// feeds students, course.csv feeds courses, sections and terms, and roster.csv feeds
		/// roster entries. Column numbers are zero-based; teacher.csv, for example, has FieldCount
		/// 4 and uses columns 0 to 3. Translate blocks map raw codes to enum integers through Value
		/// In and Out pairs, so grade GD yields 12 just as 12 does, and Default gives the fallback.
		/// FilePath values are relative until Execute prefixes them.
		/// </summary>
		string xml = @"<SchemaDataImporter ImporterName=""Chancery Data Importer"" ConfiguredName=""Chancery Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1008"" Verbose=""True"">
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
              <Value In=""3"" Out=""4"" />
              <Value In=""4"" Out=""5"" />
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" UniqueColumns=""2,3,6,7,&quot;1&quot;"" If=""V:8:0,V:8:1,V:8:13,V:8:18"">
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" UniqueColumns=""2,3,6,7,&quot;2&quot;"" If=""V:8:0,V:8:2,V:8:13,V:8:19"">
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" UniqueColumns=""2,3,6,7,&quot;3&quot;"" If=""V:8:13,V:8:20"">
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" UniqueColumns=""2,3,6,7,&quot;4&quot;"" If=""V:8:13,V:8:21"">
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
    <RosterEntry UniqueCompare=""{0}{1}{2}{3}{4}{5}"" UniqueColumns=""0,1,2,4,5,&quot;1&quot;"" If=""V:3:0,V:3:1,V:3:13,V:3:18"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;1&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}{1}{2}{3}{4}{5}"" UniqueColumns=""0,1,2,4,5,&quot;2&quot;"" If=""V:3:0,V:3:2,V:3:13,V:3:19"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;2&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}{1}{2}{3}{4}{5}"" UniqueColumns=""0,1,2,4,5,&quot;3&quot;"" If=""V:3:13,V:3:20"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;3&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}{1}{2}{3}{4}{5}"" UniqueColumns=""0,1,2,4,5,&quot;4&quot;"" If=""V:3:13,V:3:21"">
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
		/// Depends on a prior successful Prepare, because the Folder lookup reads m_config. Without
		/// it, the exception thrown there is caught, reported and turned into false. Otherwise it
		/// returns the wrapped importer's result.
		/// </summary>
		public bool Execute(ImportType importType)
		{
			try{
			// Overwritten below by the wrapped importer's result before it is ever read.
			bool ret = true;
				// A new document is parsed on each call, so the path rewrite below never builds up
				// across runs; the embedded string stays untouched.
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.LoadXml(xml);
				// Replaces the schema's own Verbose value with the current Verbose property,
				// written as True or False.
				xmlDocument.DocumentElement.SetAttribute("Verbose", this.Verbose.ToString());

				foreach(XmlElement element in xmlDocument.DocumentElement.SelectNodes("FileDataSource"))
				{
					// Joins Folder and the relative file name with a backslash. For example,
					// Folder=Imports and FilePath=roster.csv give Imports\roster.csv, while a
					// missing Folder attribute gives \roster.csv.
					element.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + "\\" + element.GetAttribute("FilePath"));
				}
				
				// Order matters here: the schema is handed over only after every path has been
				// rewritten, and Execute runs only after this Prepare.
				_schemaDataImporter.Prepare(xmlDocument);

				ret = _schemaDataImporter.Execute(importType);

			// On failure the wrapped importer's LastError replaces m_last, and its CleanUp is not
			// called.
			if(!ret)
			{
				m_last = _schemaDataImporter.LastError;
				return false;
			}

			// Only a successful run reaches this CleanUp on the wrapped importer.
			_schemaDataImporter.CleanUp();
			return ret;
			}
			catch(Exception ex)
			{
				// Covers exceptions from parsing the schema, from the path rewrite, and from any
				// of the wrapped importer's calls.
				ExceptionManager.ReportException(ex);
				m_last = ex;
				return false;
			}
		}

		/// <summary>
		/// Returns a fresh parse of the embedded schema exactly as written, without the Folder
		/// prefixes or Verbose override that Execute applies. It needs no prior Prepare, and
		/// changes to the returned document do not affect later runs.
		/// </summary>
		public XmlDocument GetSchemaXmlDocument()
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(xml);
			return xmlDocument;
		}
		
		/// <summary>
		/// Releases only the wrapped importer. The loaded config and path stay until CleanUp drops
		/// them.
		/// </summary>
		public void Dispose()
		{
			_schemaDataImporter?.Dispose();
		}	
			
	}
}
