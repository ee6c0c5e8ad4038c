/*
 * Runs a scheduled roster import from four CSV exports (staff, students, courses with sections and
 * terms, and roster entries), driven by an XML schema built into the class. Prepare loads a small
 * configuration XML and keeps it in m_config; Execute later copies the built-in schema, puts the
 * configured Folder in front of each file name, applies any Override elements from the
 * configuration, and passes the result to a SchemaDataImporter. Prepare must succeed before
 * Execute or Save does useful work, because both read m_config. Failures are not thrown to the
 * caller: each method returns false and stores the exception so LastError can return it.
 */
using System;
using System.Linq;
using System.Xml;

using DormeVik.Model;
using DormeVik.Roster.Import;

using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;

namespace DormeVik.Connectors
{
	/// <summary>
	/// This DataImporter class handles parsing an XmlDocument and imports all of
	/// the data into the DormeVik database
	/// </summary>
	public class FocusFLRosterImporter : IDataImporter, IDisposable, ISchemaHolder
	{
		/// <summary>
		/// Holds the configuration loaded by Prepare. It is null before Prepare, after a failed
		/// Prepare, and after CleanUp. Execute reads its root Folder attribute and its Override
		/// children, and Verbose reads and writes its root Verbose attribute.
		/// </summary>
		private XmlDocument m_config = null; // This is the configuration information used to import data
		/// <summary>
		/// The path that Save writes m_config back to; Prepare sets it and CleanUp empties it.
		/// </summary>
		private string cFile = string.Empty; // config file path
		/// <summary>
		/// The most recent exception from Prepare, Save or Execute, or the inner importer's
		/// LastError. No method resets it on success, and CleanUp leaves it as it is.
		/// </summary>
		private System.Exception m_last = null;
        /// <summary>
        /// The fallback flag that Verbose returns while no configuration is loaded.
        /// </summary>
        private bool m_verbose;

        /// <summary>
        /// Makes a fixed organization current and then loads the configuration file. Returns false
        /// and leaves m_config null if loading or reading the root element throws.
        /// </summary>
        public bool Prepare(string configFile)
		{
			try
			{
				Organization org = new Organization( "11111111-1111-1111-1111-111111111111" );

				// The organization override is applied before the file is loaded, so it stays in
				// effect even if the load fails.
				Organization.OverrideCurrentOrganization( org );

				cFile = configFile;

				m_config = new XmlDocument();

				m_config.Load( configFile );

                // Any value other than exactly "False" turns this flag on, including a missing
                // attribute, because GetAttribute returns an empty string then. While m_config
                // stays loaded, the Verbose getter reads the attribute itself and treats only
                // "True" as on, so this field is used only once m_config becomes null.
                m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
            }
			catch(Exception e)
			{
				// Only Prepare and Execute report to ExceptionManager; Save records the error
				// without reporting it.
				ExceptionManager.ReportException( e );

				m_last = e;
				// Clearing the config makes Verbose fall back to m_verbose, and makes a later
				// Execute or Save throw internally and return false.
				m_config = null;

				return false;
			}

			return true;
		}

		/// <summary>
		/// Does nothing and returns false; this importer declares a Scheduled trigger type.
		/// </summary>
		public bool StartListening()
		{
			return false;
		}

		/// <summary>
		/// Does nothing and returns false, the same as StartListening.
		/// </summary>
		public bool StopListening()
		{
            return false;
		}

		/// <summary>
		/// Drops the loaded config and its path but keeps m_last and m_verbose. After this call,
		/// Save and Execute fail until Prepare runs again.
		/// </summary>
		public bool CleanUp()
		{
			m_config = null;
			cFile = string.Empty;

			return true;
		}

		/// <summary>
		/// Ignores both arguments and writes no file; it only reports success.
		/// </summary>
		public bool Create(string configFile, int importerId)
		{
			return true;
		}

		/// <summary>
		/// Writes the in-memory config back to the file that Prepare loaded, including any Verbose
		/// value set through the setter. A failure is stored in m_last and false is returned.
		/// </summary>
		public bool Save()
		{
			try
			{
				m_config.Save( cFile );
			}
			catch(Exception e)
			{
				m_last = e;

				return false;
			}

			return true;
		}

		#region IDataImporter Members

		/// <summary>
		/// No configuration control is provided; callers get null.
		/// </summary>
		public RosterImporterConfigControl GetConfigurationControl()
		{
			return null;
		}

		/// <summary>
		/// Returns the exception stored by the last failed call, or null if no call has failed yet.
		/// </summary>
		public Exception LastError
		{
			get
			{
				return m_last;
			}
		}

		#endregion

		#region IImporterInformation Members

		/// <summary>
		/// The import runs on a schedule rather than from listening, matching the false results of
		/// StartListening and StopListening.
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
		/// Full comparison imports are allowed and change sets are not, the same as the
		/// AllowFullCompare and AllowChangeSet attributes in the built-in schema.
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

		public string ImporterName
		{
			get
			{
				// Equals the schema's ImporterName attribute. ConfiguredName below returns
				// "FocusFL", while the schema's ConfiguredName attribute is "Focus FL Importer".
				return "Focus FL Importer";
			}
		}

		public string ConfiguredName
		{
			get
			{
				return "FocusFL";
			}
		}

		public int ImporterId
		{
			get
			{
				// Equals the ImporterId attribute in the built-in schema.
				return 5441;
			}
		}

		#endregion

        /// <summary>
        /// When a config is loaded, both reading and writing go through its root Verbose attribute;
        /// otherwise only m_verbose is used.
        /// </summary>
        public bool Verbose
        {
            get
            {
                if (m_config != null)
                {
                    // The comparison is exact and case-sensitive. The setter writes
                    // bool.ToString(), which gives "True" or "False", so a value set here reads
                    // back unchanged.
                    if (m_config.DocumentElement.GetAttribute("Verbose") == "True")
                        return true;
                    return false;
                }
                return m_verbose;
            }
            set
            {
                m_verbose = value;
                // This changes only the in-memory document; Save must be called to keep the change
                // in the file.
                if (m_config != null)
                    m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
            }
        }

        /// <summary>
        /// The import schema, stored as text. Each FileDataSource names a CSV file relative to the
        /// configured Folder, gives its field count and date format, and lists the records built
        /// from each row. UniqueCompare appears to be a format string filled from the UniqueColumns
        /// in the order listed; for example, Course uses "{0}_{1}_{2}" with columns 2, 6 and 7.
        /// Translate maps raw column text to enum integers through Value In/Out pairs with a
        /// Default; for example, grade "01" or "1" becomes 1 and "GD" becomes 12. Staff members
        /// come first, so later Lookup entries on StaffMember and Student can refer to records
        /// already defined.
        /// </summary>
        private readonly string xml = @"<SchemaDataImporter ImporterName=""Focus FL Importer"" ConfiguredName=""Focus FL Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""5441"" Verbose=""True"">
  <FileDataSource FilePath=""eptch.csv"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  <FileDataSource FilePath=""epstu.csv"" FieldCount=""30"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <Student UniqueCompare=""{0}"" UniqueColumns=""0"" Master=""1"">
      <Property Name=""LocalStudentId"">
        <Source Column=""0"" Type=""String""></Source>
      </Property>
      <Property Name=""StateStudentId"">
        <Source Column=""0"" Type=""String""></Source>
      </Property>
      <Property Name=""GradeLevel"">
        <Enum Type=""dormevik.model.GradeLevel"">
          <Translate Type=""Int32"">
            <Source Column=""8"" Type=""String""></Source>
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
              <Source Column=""11"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
              <Default Type=""Int32"" If=""VX:26:L"">1</Default>
              <Default Type=""Int32"" If=""V:26:L"">0</Default>
              <Default Type=""Int32"" If=""V:26:"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""GT"">
          <Enum Type=""dormevik.model.GTStatus"">
            <Translate Type=""Int32"">
              <Source Column=""12"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
              <Default Type=""Int32"" If=""V:26:L"">1</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""Section504"">
          <Enum Type=""dormevik.model.Section504Status"">
            <Translate Type=""Int32"">
              <Source Column=""13"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""AtRisk"">
          <Enum Type=""dormevik.model.AtRiskStatus"">
            <Translate Type=""Int32"">
              <Source Column=""14"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""Bilingual"">
          <Enum Type=""dormevik.model.BilingualStatus"">
            <Translate Type=""Int32"">
              <Source Column=""15"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""ESL"">
          <Enum Type=""dormevik.model.ESLStatus"">
            <Translate Type=""Int32"">
              <Source Column=""16"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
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
              <Source Column=""18"" Type=""String""></Source>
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
              <Source Column=""19"" Type=""String""></Source>
              <Value In=""N"" Out=""0"" />
              <Value In=""C"" Out=""1"" />
              <Value In=""F"" Out=""2"" />
              <Value In=""S"" Out=""3"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
              <Value In=""4"" Out=""4"" />
              <Value In=""5"" Out=""5"" />
              <Value In=""ZZ"" Out=""0"" />
              <Value In=""LY"" Out=""1"" />
              <Value In=""LF"" Out=""3"" />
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
              <Value In=""98"" Out=""98"" />
              <Value In=""99"" Out=""98"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""MigrantStatus""> 
         <Enum Type=""dormevik.model.MigrantStatus"">
             <Translate Type=""Int32"">
              <Source Column=""28"" Type=""String""></Source>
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
              <Source Column=""29"" Type=""String""></Source>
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
              <Source Column=""6"" Type=""String""></Source>
              <Value In="""" Out=""0"" />
              <Value In=""na"" Out=""0"" />
              <Value In=""NA"" Out=""0"" />
              <Value In=""I"" Out=""9"" />
              <Value In=""A"" Out=""1"" />
              <Value In=""B"" Out=""2"" />
              <Value In=""N"" Out=""10"" />
              <Value In=""W"" Out=""12"" />
              <Value In=""H"" Out=""8"" />
              <Value In=""M"" Out=""14"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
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
        <Property Name=""BirthDate"">
          <Translate Type=""DateTime"">
            <Source Column=""7"" Type=""DateTime""></Source>
          </Translate>
        </Property>
      </Property>
      <Property Name=""FirstName"">
        <FixCase>
          <Source Column=""1"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""MiddleName"">
        <FixCase>
          <Source Column=""2"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""LastName"">
        <FixCase>
          <Source Column=""3"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""Suffix"">
          <Source Column=""4"" Type=""String""></Source>
      </Property>
      <Property Name=""Campus"">
        <Campus>
          <Source Column=""9"" Type=""String""></Source>
        </Campus>
      </Property>
      <Property Name=""AdvisorId"">
        <Lookup Type=""StaffMember"" UniqueColumns=""10""></Lookup>
      </Property>
      <Property Name=""Username"">
        <Source Column=""0"" Type=""String""></Source>
      </Property>
    </Student>
  </FileDataSource>
  <FileDataSource FilePath=""epcrs.csv"" FieldCount=""10"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
              <Value In=""Y"" Out=""0"" />
              <Value In=""1"" Out=""4"" />
              <Value In=""2"" Out=""5"" />
              <Value In=""3"" Out=""1"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">1</Default>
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}_{4}"" UniqueColumns=""2,3,6,7,4"">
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
  <FileDataSource FilePath=""EPSCH.csv"" FieldCount=""6"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}_{5}"" UniqueColumns=""0,1,2,4,5,3"">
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
        /// Builds the final schema from the template and the loaded config, then runs a
        /// SchemaDataImporter on it. Returns the importer's result, or false if anything throws.
        /// </summary>
        public bool Execute(ImportType importType)
        {
            try
            {
                bool bResult = true;

                // A new document is parsed from the template on each call, so path prefixes and
                // overrides never build up across runs.
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                // The Verbose attribute in the template is replaced with the current Verbose
                // value, so the config, not the template, decides logging.
                doc.DocumentElement.SetAttribute("Verbose", Verbose.ToString());

                foreach (XmlElement mainNode in doc.DocumentElement.SelectNodes("FileDataSource"))
                {
                    // The Folder attribute and a backslash are put in front of each file name. For
                    // example, Folder "D:\Roster" turns "epstu.csv" into "D:\Roster\epstu.csv". If
                    // Folder is missing, the result is "\epstu.csv".
                    mainNode.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + @"\" + mainNode.GetAttribute("FilePath"));
                }

                // Each Override's Path is an XPath evaluated from the schema root, and the first
                // child of the Override replaces the matched element. Overrides run after the
                // paths are prefixed, so a replacement FileDataSource keeps its FilePath exactly
                // as written in the config. A Path that matches nothing makes existing null, which
                // throws and makes Execute return false.
                foreach (XmlElement overrideNode in m_config.DocumentElement.SelectNodes("Override"))
                {
                    XmlElement existing = (XmlElement)doc.DocumentElement.SelectSingleNode(overrideNode.GetAttribute("Path"));
                    XmlElement newNode = (XmlElement)overrideNode.ChildNodes[0];

                    // The replacement node belongs to the config document, so it must be imported,
                    // with its children, into the schema document before ReplaceChild will accept
                    // it.
                    newNode = (XmlElement)existing.OwnerDocument.ImportNode(newNode, true);

                    existing.ParentNode.ReplaceChild(newNode, existing);
                }

                // Now it's time to use the new doc to do the work
                using (SchemaDataImporter importer = new SchemaDataImporter(null, true, true))
                {
                    importer.Prepare(doc);

                    bResult = importer.Execute(importType);

                    // On failure, the inner importer's error becomes this importer's LastError and
                    // CleanUp is skipped. Disposal still runs.
                    if (!bResult)
                    {
                        m_last = importer.LastError;

                        return false;
                    }

                    // CleanUp is called only after a successful run.
                    importer.CleanUp();
                }

                return bResult;
            }
            catch (Exception e)
            {
                // Any exception, including one caused by m_config being null when Prepare has not
                // succeeded, is reported and stored instead of passed to the caller.
                ExceptionManager.ReportException(e);

                m_last = e;

                return false;
            }
        }

        #region ISchemaHolder Members

        /// <summary>
        /// Returns a new copy of the template as written, without the Folder prefixes, Override
        /// changes or Verbose value that Execute applies. Callers can change it without affecting
        /// later runs.
        /// </summary>
        public XmlDocument GetSchemaXmlDocument()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            return doc;
        }

        #endregion

        /// <summary>
        /// There is nothing to release; the class holds only XML documents and plain fields.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
