/*
 * Runs a scheduled roster import by passing an XML schema, embedded here and adjusted at run time,
 * to a schema-driven importer. Prepare must run first: it sets the current organization, loads the
 * configuration XML and keeps its path. Execute then reads the configured Folder and Verbose
 * values from that document and points each file source in a fresh copy of the schema at that
 * folder. It picks each file's quote character from the file's first line, then hands the schema
 * to the inner importer through its Prepare, Execute and CleanUp calls. Failures are caught,
 * stored for LastError and reported as a false return; CleanUp drops the configuration, Save
 * writes it back to the path given to Prepare, and Dispose releases the inner importer.
 */
using System;
using System.Xml;
using System.IO;
using DormeVik;
using DormeVik.Roster.Import;

namespace DormeVik.Connectors
{
    /// <summary>
    /// This class implements a simple importer for the hosted solution.
    /// </summary>
    public class RSCCCRosterImporter : IDataImporter, IDisposable, ISchemaHolder
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="schemaDataImporter">Provide a reference to a schema data importer for testing.</param>
        public RSCCCRosterImporter(ISchemaDataImporter schemaDataImporter = null)
        {
            // When no importer is supplied, a SchemaDataImporter is built here; either way the
            // instance lives as long as this object and is released by Dispose.
            _schemaDataImporter = schemaDataImporter ?? new SchemaDataImporter(null, true, true);
        }

        #region IDataImporter Methods

        /// <summary>
        /// Prepare this process to perform work
        /// </summary>
        public bool Prepare(string configFile)
        {
            try
            {
                // A fixed organization id becomes the current organization before the
                // configuration is read, so the override stays in place even if loading the file
                // below fails.
                Organization org = new Organization("11111111-1111-1111-1111-111111111111");
                Organization.OverrideCurrentOrganization(org);
                // The path is kept so that Save writes back to the same file.
                cFile = configFile;
                m_config = new XmlDocument();
	            // Load throws on a missing file or malformed XML; the catch then leaves m_config
	            // null, so later Execute and Save calls return false instead of working on a
	            // partial document.
	            m_config.Load (configFile);
                // Any value other than exactly "False", including a missing attribute
                // (GetAttribute returns an empty string), makes m_verbose true; Verbose reads this
                // cached value only while no configuration is loaded.
                m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
			}
            catch (Exception ex)
            {
                // The exception is reported centrally and also kept in m_last so LastError can
                // return it.
                DormeVik.Exceptions.ExceptionManager.ReportException(ex);
                m_last = ex;
                // Clearing the document ensures a failed Prepare doesn't leave an earlier
                // configuration behind for Execute or Save.
                m_config = null;
                return false;
            }
            return true;
        }


        /// <summary>
        /// Begin listening for events that would trigger this importer.
        /// </summary>
        public bool StartListening()
        {
            // Always reports false, in line with the Scheduled trigger type; the importer does
            // work only when Execute is called.
            return false;
        }


        /// <summary>
        /// Stop listening for events that would trigger this importer.
        /// </summary>
        public bool StopListening()
        {
            // Always reports false, since StartListening never starts anything to stop.
            return false;
        }

        /// <summary>
        /// Perform any cleanup functions for your implementation.
        /// </summary>
        public bool CleanUp()
        {
            // After this, Execute and Save return false until Prepare runs again; m_verbose keeps
            // its last value and becomes what Verbose returns.
            m_config = null;
            cFile = string.Empty;
            return true;
        }


        /// <summary>
        /// Create a new configuration file from nothing.
        /// </summary>
        public bool Create(string configFile, int importerId)
        {
            // Writes no file and ignores both arguments; the result is always true.
            return true;
        }


        /// <summary>
        /// Save your data importer to the configuration XML
        /// </summary>
        public bool Save()
        {
            try
            {
                // This is the only place configuration changes, such as those made through the
                // Verbose setter, reach disk. With no loaded document or an empty path the call
                // throws, and the catch turns that into a false return.
                m_config.Save(cFile);
            }
            catch (Exception ex)
            {
                // Unlike Prepare and Execute, this failure is only stored and is not passed to
                // ExceptionManager.
                m_last = ex;
                 return false;
            }

            return true;
        }

        public RosterImporterConfigControl GetConfigurationControl()
        {
            // Always null, so callers must cope with having no configuration control for this
            // importer.
            return null;
        }

        /// <summary>
        /// Get the last error.
        /// </summary>
        public Exception LastError
        {
            get
            {
                // Holds the latest failure from Prepare, Save or Execute, including an error
                // copied from the inner importer; a later success does not clear it.
                return m_last;
            }
        }


        public TriggerType TriggerType
        {
            get
            {
                // Scheduled triggering is why StartListening and StopListening do nothing.
                return TriggerType.Scheduled;
            }
        }


        public SyncMode SynchronizationMode
        {
            get
            {
                // The value is fixed and does not depend on the loaded configuration.
                return SyncMode.Organization;
            }
        }

        /// <summary>
        /// Does this importer allow a full compare?
        /// </summary>
        public bool AllowFullCompare
        {
            get { return true; }
        }

        /// <summary>
        /// Does this importer supply a ChangeSet?
        /// </summary>
        public bool AllowChangeSet
        {
            get { return false; }
        }

        /// <summary>
        /// Get the name of this data importer
        /// </summary>
        public string ImporterName
        {
            get
            {
                // This differs from the ImporterName attribute in the embedded schema, which is
                // the name the inner importer receives.
                return "RSCCC Importer";
            }
        }

        /// <summary>
        /// The name of this importer that was configured by the user.
        /// </summary>
        public string ConfiguredName { get { return "RSCCC"; } }


        /// <summary>
        /// An unique ID for this importer.
        /// </summary>
        public int ImporterId
        {
            get
            {
                // Same id as the ImporterId attribute in the embedded schema.
                return 1013;
            }
        }


		/// <summary>
		/// True when the configuration's Verbose attribute is set to "True".
		/// </summary>
		public bool Verbose
		{
			get 
			{
				if (m_config != null)
				{
					// With a document loaded, the attribute wins over m_verbose and only the exact
					// text "True" counts, so a missing attribute gives false here even though
					// Prepare cached true for it.
					if (m_config.DocumentElement.GetAttribute ("Verbose") == "True")
						return true;

					return false;
				}
				else
					return m_verbose;
			}
			set 
			{
				// The cached value is updated even while a document is loaded, so the setting
				// still applies after CleanUp drops the document.
				m_verbose = value;
				// bool.ToString yields "True" or "False", the same spellings the getter and
				// Prepare compare against; the change is written to disk only by Save.
				if (m_config != null)
					m_config.DocumentElement.SetAttribute ("Verbose", value.ToString ());
			}
		}


        /// <summary>
        /// Run the import of the files in the configured folder using the built-in schema.
        /// </summary>
        public bool Execute(ImportType importType)
        {
            try
            {
                bool ret = true;
                // A new document is parsed from the embedded string on every run, so the path and
                // quote changes below never build up across calls and never touch the string
                // itself.
                XmlDocument schema = new XmlDocument();
                schema.LoadXml(xml);

                //Update verbosity
                schema.DocumentElement.SetAttribute("Verbose", Verbose.ToString());

                //Loop through all files and set the path
                foreach (XmlElement element in schema.DocumentElement.SelectNodes("FileDataSource"))
                {
                    // Each relative FilePath becomes Folder + "\" + name; for example, Folder
                    // "D:\Roster" turns "students.txt" into "D:\Roster\students.txt". With no
                    // configuration loaded, m_config is null and the resulting exception is caught
                    // below.
                    element.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + @"\" + element.GetAttribute("FilePath"));
                    // The whole file is read only so its first line can be inspected; a missing or
                    // unreadable file throws and ends the run with false before the inner importer
                    // is prepared.
                    string[] lines = File.ReadAllLines(element.GetAttribute("FilePath"));
                    // Only the first three characters of the first line are checked. A line
                    // starting 'A1', gives "'A1", which contains an apostrophe, so single quotes
                    // are used; a line starting "A1" keeps the schema's double-quote default, as
                    // do an empty file and a first line of three characters or fewer.
                    bool usingTickMarks = lines.Length > 0 && lines[0].Length > 2 && lines[0].Substring(0,3).Contains("'");
                    if (usingTickMarks)
                    {
                        // The choice is made per file, so files in the same folder can end up with
                        // different quote characters.
                        element.SetAttribute("Quote", "'");
                    }
                }

                // Order matters: the inner importer receives the finished schema first, then runs,
                // and is cleaned up only after a successful run.
                _schemaDataImporter.Prepare(schema);
                ret = _schemaDataImporter.Execute(importType);
                if (!ret)
                {
                    // The inner error is copied so LastError shows it, and the method returns
                    // without calling CleanUp on the inner importer.
                    m_last = _schemaDataImporter.LastError;
                    return false;
                }
                _schemaDataImporter.CleanUp();

                // ret is always true here, because a false result has already returned above.
                return ret;
            }
            catch (Exception ex)
            {
                // Exceptions from file access, XML handling or the inner importer are reported and
                // stored, and the method returns false instead of throwing.
                DormeVik.Exceptions.ExceptionManager.ReportException(ex);
                m_last = ex;
                return false;
            }
        }

        /// <summary>
        /// Gets the schema as a document
        /// </summary>
        public System.Xml.XmlDocument GetSchemaXmlDocument()
        {
            XmlDocument schema = new XmlDocument();
            // The schema comes back exactly as embedded: FilePath values stay relative and Verbose
            // keeps its embedded value, because Execute makes those changes only on its own copy.
            schema.LoadXml(xml);

            return schema;
        }

        public void Dispose()
        {
            // The inner importer is disposed even when the caller passed it to the constructor, so
            // this object takes ownership of it.
            _schemaDataImporter?.Dispose();
        }

        #endregion


        /// <summary>
        /// Set once in the constructor and used by Execute and Dispose.
        /// </summary>
        private readonly ISchemaDataImporter _schemaDataImporter;
		/// <summary>
		/// Verbosity cache that the Verbose getter uses while no configuration document is loaded.
		/// </summary>
		private bool m_verbose;
		/// <summary>
		/// The loaded configuration, null before Prepare, after a failed Prepare and after CleanUp.
		/// Execute reads its Folder attribute, and Verbose reads and writes its Verbose attribute.
		/// </summary>
		private XmlDocument m_config = null;
		/// <summary>
		/// Path passed to Prepare and target of Save; CleanUp resets it to empty.
		/// </summary>
		private string cFile = string.Empty;
        /// <summary>
        /// Last caught or copied exception, exposed through LastError.
        /// </summary>
        private Exception m_last = null;
        /// <summary>
        /// The embedded schema has four FileDataSource entries, one each for teachers.txt,
        /// students.txt, courses.txt and roster.txt. Each maps numbered columns to properties, with
        /// Translate tables turning file codes into enum values and Lookup and Master elements
        /// referring to other record types by unique columns. courses.txt feeds Course, Section and
        /// four Term entries. Execute rewrites FilePath and Verbose on its copy and may replace
        /// Quote; all other attributes reach the inner importer unchanged.
        /// </summary>
        private string xml = @"<SchemaDataImporter ImporterName=""RSCCC Data Importer"" ConfiguredName=""RSCCC Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1013"" Verbose=""True"">
  <FileDataSource FilePath=""teachers.txt"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  <FileDataSource FilePath=""students.txt"" FieldCount=""26"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
            <Value In=""EC"" Out=""-2"" />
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
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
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
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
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
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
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
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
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
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Value In=""0"" Out=""0"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
              <Value In=""4"" Out=""4"" />
              <Value In=""5"" Out=""5"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""ESL"">
          <Enum Type=""dormevik.model.ESLStatus"">
            <Translate Type=""Int32"">
              <Source Column=""17"" Type=""String""></Source>
              <Value In=""Yes"" Out=""1"" />              
              <Value In=""No"" Out=""0"" />
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Value In=""0"" Out=""0"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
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
              <Value In=""99"" Out=""9"" />
              <Value In=""98"" Out=""98"" />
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
              <Value In=""2"" Out=""1"" />
              <Value In=""3"" Out=""1"" />
              <Value In=""4"" Out=""1"" />
              <Value In=""5"" Out=""1"" />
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
        <Property Name=""RTIStatus""> 
         <Enum Type=""dormevik.model.RTIStatus"">
             <Translate Type=""Int32"">
              <Source Column=""25"" Type=""String""></Source>
              <Value In=""0"" Out=""0"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
              <Value In=""Y"" Out=""4"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""y"" Out=""4"" />
              <Value In=""n"" Out=""0"" />
              <Value In=""0"" Out=""1"" />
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
              <Value In=""H"" Out=""8"" If=""V:22:N"" />
              <Value In=""B"" Out=""2"" If=""V:22:N"" />
              <Value In=""W"" Out=""12"" If=""V:22:N"" />
              <Value In=""I"" Out=""9"" If=""V:22:N"" />
              <Value In=""P"" Out=""10"" If=""V:22:N"" />
              <Value In=""A"" Out=""1"" If=""V:22:N"" />
              <Value In="""" Out=""0"" If=""V:22:N"" />
              <Value In=""0"" Out=""0"" If=""V:22:N"" />
              <Default Type=""Int32"">0</Default>
              <Default Type=""Int32"" If=""L:7:1"">14</Default>
              <Default Type=""Int32"" If=""V:22:Y"">8</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""Gender"">
          <Enum Type=""dormevik.model.Gender"">
            <Translate Type=""Int32"">
              <Source Column=""6"" Type=""String""></Source>
              <Value In=""M"" Out=""0"" />
              <Value In=""F"" Out=""1"" />
              <Default Type=""Int32"">2</Default>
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
              <Value In=""1"" Out=""4"" />
              <Value In=""2"" Out=""5"" />
              <Value In=""4"" Out=""1"" />
              <Value In=""5"" Out=""1"" />
              <Value In=""6"" Out=""1"" />
              <Value In=""7"" Out=""1"" />
              <Value In=""8"" Out=""1"" />
              <Value In=""9"" Out=""1"" />
              <Value In=""A"" Out=""1"" />
              <Value In=""B"" Out=""1"" />
              <Value In=""C"" Out=""1"" />
              <Value In=""D"" Out=""1"" />
              <Value In=""E"" Out=""1"" />
              <Value In=""F"" Out=""0"" />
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" If=""V:4:0,V:4:1,V:4:5,V:4:7,V:4:9,V:4:B,V:4:D,V:4:F"" UniqueColumns=""2,3,6,7,&quot;1&quot;"">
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" If=""V:4:0,V:4:2,V:4:6,V:4:7,V:4:A,V:4:B,V:4:E,V:4:F"" UniqueColumns=""2,3,6,7,&quot;2&quot;"">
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
   <Term UniqueCompare=""{0}{1}{2}{3}{4}"" If=""V:4:0,V:4:3,V:4:5,V:4:6,V:4:7,V:4:C,V:4:D,V:4:E,V:4:F"" UniqueColumns=""2,3,6,7,&quot;3&quot;"">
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" If=""V:4:0,V:4:4,V:4:8,V:4:9,V:4:A,V:4:B,V:4:C,V:4:D,V:4:E,V:4:F"" UniqueColumns=""2,3,6,7,&quot;4&quot;"">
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

    }
}
