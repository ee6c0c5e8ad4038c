/*
 * Runs a roster import for hosted clients by feeding a built-in XML schema to the generic
 * SchemaDataImporter. Prepare has to succeed first: it sets the current organization, remembers
 * the config file path and loads that file into m_config, which Verbose, Save and Execute all
 * read. Execute then takes a fresh copy of the embedded schema string, stamps the verbose flag on
 * it and puts the config's Folder in front of each source file name. It also swaps in any Override
 * fragments from the config before handing the document to the inner importer. Failures are
 * caught, stored in m_last and exposed through LastError rather than thrown to the caller.
 */
using System;
using System.Linq;
using DormeVik.Roster.Import ;
using System.Xml ;
using System.IO ;


using DormeVik.Utility ;
using DormeVik.Utility.ExceptionManagement ;
using DormeVik.Exceptions;

using DormeVik.Model ;

namespace DormeVik.Connectors
{
    /// <summary>
    /// The name, ID and compare-mode properties below return constants, and ImporterName,
    /// ImporterId, AllowChangeSet and AllowFullCompare carry the same values as the attributes on
    /// the embedded schema's root element.
    /// </summary>
    public class FloridaRosterImporter : DormeVik.Roster.Import.IDataImporter, IDisposable, DormeVik.Roster.Import.ISchemaHolder
    {
        /// <summary>
        /// IDataImporter members
        /// </summary>
        #region IDataImporter Members

		private XmlDocument m_config = null ;
        /// <summary>
        /// Path handed to Prepare, which Save writes the config back to; CleanUp resets it.
        /// </summary>
        private System.String cFile = String.Empty;
		/// <summary>
		/// Holds the exception from a failed Prepare, Save or Execute, or the inner importer's
		/// LastError. A later success never clears it, so LastError can still show an older
		/// failure.
		/// </summary>
		private Exception m_last = null;
		/// <summary>
		/// Fallback verbose value, used by the Verbose getter only while m_config is null.
		/// </summary>
		private bool m_verbose;

		/// <summary>
		/// allows prepartation of the importer from an XML document
		/// </summary>
		public bool Prepare(System.String configFile)
		{
			// Every failure, whether a missing file, malformed XML or a root-less document, ends
			// in the catch below, so callers only see a false return.
			try
			{
                //Set the org to the well-known ID for hosted clients
                Organization importOrg = new Organization("11111111-1111-1111-1111-111111111111");
                // The organization is switched before the file is loaded, so the override stays in
                // place even when loading then fails.
                Organization.OverrideCurrentOrganization(importOrg);

                // The path is kept even when loading fails, because the catch clears m_config but
                // leaves cFile as it is.
                cFile = configFile;

                // A new document is built on each call, so calling Prepare again replaces any
                // earlier config instead of merging into it.
                m_config = new XmlDocument();

                // A missing or malformed file throws here. The catch below stores the error and
                // returns false, and m_config is cleared.
                m_config.Load(configFile);

				// Any value other than the exact text False turns verbose on, including a missing
				// attribute or "false" in lower case.
				m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False" ;

				// done
				return true;
			}
			catch(Exception e)
			{
				// publish error
				ExceptionManager.ReportException(e) ;

				// save last exception
				m_last = e ;
				// With m_config null, Verbose falls back to m_verbose, and Save and Execute fail
				// on their next call and return false.
				m_config = null;
			
				// opps
				return false ;
			}
		}

		/// <summary>
		/// method to start listening for external trigger (not yet)
		/// </summary>
		public bool StartListening()
		{
			// opps
			return false ;
		}

		/// <summary>
		/// method to stop listeing to external trigger (not yet)
		/// </summary>
		public bool StopListening()
		{
			// There is no external trigger to stop, since TriggerType is Scheduled and
			// StartListening also returns false.
			return false;
		}

		/// <summary>
		/// method to release any open database connections or other resources
		/// </summary>
        public bool CleanUp()
        {
            //Cleanup all our file-level variables used in the importer
            m_config = null;
            // After this, Save cannot write anywhere and Execute fails until Prepare runs again;
            // m_verbose and m_last are left as they were.
            cFile = String.Empty;
            // Reports success whatever state the importer was in, including when Prepare never
            // ran.
            return true;
        }

        /// <summary>
        /// requests the importer to create a new configuration object with appropraite values
        /// </summary>
        public bool Create(System.String configFile, int importerId)
        {
            // Returns true without reading configFile or importerId and without changing any
            // field, so m_config stays as it was and Prepare is still needed before Execute.
            return true;
        }

		/// <summary>
		/// save out configuration object
		/// </summary>
		public bool Save()
        {
            // If Prepare never succeeded or CleanUp has run, m_config or cFile is unusable, the
            // write throws, and the exception is stored. Unlike Prepare and Execute, it is not
            // passed to ExceptionManager.
            try
            {
                // write it
                m_config.Save(cFile);
				
                // done
                return true;
            }
            catch(Exception e)
            {
                // excption
                m_last = e;
            }
			// Only reached through the catch; a successful write returns inside the try.
			return false;
		}

		/// <summary>
		/// allows a clien side control to be returned that can be used to configure the importer GUI
		/// within the hostings process. must return null if client side support is not available
		/// </summary>
        public RosterImporterConfigControl GetConfigurationControl()
		{
			// A null return tells the host there is no client-side configuration control for this
			// importer.
			return null ;
		}

		/// <summary>
		/// last error in the import process
		/// </summary>
		public Exception LastError
		{
			// Returns whatever failure was stored last, or null if nothing has failed since the
			// object was created.
			get
			{
				// done
				return m_last ;
			}
		}

		/// <summary>
		/// get the trigger type for this import
		/// </summary>
		public TriggerType TriggerType
		{
			// Scheduled means the host starts Execute itself, which is why the listening methods
			// do nothing.
			get
			{
				// done
				return DormeVik.Roster.Import.TriggerType.Scheduled ;
			}
		}

        /// <summary>
        /// get the syncmode
        /// </summary>
		public DormeVik.Roster.Import.SyncMode SynchronizationMode
		{
			// A constant; this mode does not depend on the config file.
			get
			{
                // done
                return SyncMode.Organization;
 			}
		}

		/// <summary>
		/// allows full import compare mode
		/// </summary>
		public bool AllowFullCompare
		{
			// Matches AllowFullCompare="True" on the embedded schema root.
			get
			{
				// allow full compare
				return true ;
			}
		}

		/// <summary>
		/// indicates if the importer does known changeset
		/// </summary>
		public bool AllowChangeSet
		{
			// Matches AllowChangeSet="False" on the embedded schema root.
			get
			{
				// don't allow know changeset
				return false;
			}
		}

		/// <summary>
		/// get importer name
		/// </summary>
		public System.String ImporterName
		{
			// Same text as the ImporterName attribute in the embedded schema.
			get
			{
				// done
				return "Florida Importer";
			}
		}

		/// <summary>
		/// get configured name
		/// </summary>
		public System.String ConfiguredName
		{
			// A constant that does not depend on the config file or the schema.
			get
			{
				// done
				return "Florida"; 
			}
		}

		/// <summary>
		/// get importer ID
		/// </summary>
        public int ImporterId
		{
			// The number must stay in step with the ImporterId attribute in the embedded schema
			// string below.
			get
			{
                // 5432 is the same value written as ImporterId on the schema root.
                return (5432);
			}
		}

		/// <summary>
		/// get or set verbose
		/// </summary>
		public bool Verbose
		{
			// While a config is loaded, only the exact attribute text True counts, so a missing
			// attribute reads as false here. m_verbose is used only when m_config is null.
			get
			{
				// done
				return (m_config != null) ? m_config.DocumentElement.GetAttribute("Verbose") == "True" : m_verbose;
			}
			// m_verbose is always updated, so the value survives CleanUp or a failed Prepare that
			// clears m_config.
			set
			{
				// save
				m_verbose = value ;

				// done
				if (m_config != null)
				{
					// value.ToString() gives "True" or "False", the exact texts the getter and
					// Prepare compare against, and a later Save keeps this change in the config
					// file.
					m_config.DocumentElement.SetAttribute("Verbose", value.ToString()) ;
				}
			}
		}

		/// <summary>
		/// executes the importer
		/// </summary>
		public bool Execute(DormeVik.Roster.Import.ImportType importType)
		{
			// Everything below, including a null m_config, a bad override path or a throwing inner
			// importer, is reported, stored in m_last and turned into a false return.
			try
			{
        // xmlDoc is the per-run copy of the schema; ret keeps the inner importer's result.
        XmlDocument xmlDoc ;
				// import state
        bool ret = true;
				// load schema
				xmlDoc = new XmlDocument() ;
        // The schema is parsed fresh from the string on every run, so the folder prefixes and
        // overrides never build up across runs. It defines four CSV sources: staff, then students
        // looking up their advisor among staff, then courses with sections and terms, then roster
        // entries looking up a student and a term.
        xmlDoc.LoadXml(xml);

				// set verbose
				xmlDoc.DocumentElement.SetAttribute("Verbose", this.Verbose.ToString()) ;

                // SelectNodes with a bare name matches only the root's direct children, which are
                // the four FileDataSource elements of the embedded schema.
                foreach (XmlElement element in xmlDoc.DocumentElement.SelectNodes("FileDataSource") )
                {
                    // The config root's Folder and a backslash go in front of each file name; a
                    // Folder of C:\data turns epstu.csv into C:\data\epstu.csv. This runs before
                    // the overrides, so a FileDataSource swapped in by an Override keeps its
                    // FilePath exactly as written.
                    element.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + @"\" + element.GetAttribute("FilePath"));
                }

				// apply overrides
				foreach(XmlElement el in this.m_config.DocumentElement.SelectNodes("Override"))
				{
					// get the path
					XmlElement node = (XmlElement) xmlDoc.DocumentElement.SelectSingleNode(el.GetAttribute("Path")) ;

					// get value
					XmlElement replacement = (XmlElement) el.ChildNodes[0] ;
					// The replacement belongs to the config document, and ReplaceChild rejects
					// nodes from another document, so it is deep-copied into the schema document
					// first. The Override's first child must be an element and its Path must
					// select an element under the schema root, otherwise a cast or null reference
					// ends the run through the catch.
					replacement = (XmlElement) node.OwnerDocument.ImportNode(replacement, true) ;

					// replace
					node.ParentNode.ReplaceChild(replacement, node) ;
				}

				// create
				using(SchemaDataImporter importer = new SchemaDataImporter(null, true, true))
				{
					// prepare
					importer.Prepare(xmlDoc) ;

					// execute importer
					ret = importer.Execute(importType) ;

					// The failure return sits inside the using block, so the inner importer is
					// still disposed, but its CleanUp call below is skipped.
					if (ret == false)
					{
						// failed
						m_last = importer.LastError ;

						// failed
						return false ;	
					}
					// cleanup
					importer.CleanUp() ;
				}

				// done
				return ret ;
			}
			catch(Exception e)
			{
				// publish error
				ExceptionManager.ReportException(e) ;

				// save last exception
				m_last = e ;
			
				// failed
				return false ;
			}
		}

		/// <summary>
		/// gets the schema for use by xsi file validator
		/// </summary>
		public XmlDocument GetSchemaXmlDocument()
		{
			// create
			XmlDocument doc = new XmlDocument() ;
			// Returns the embedded schema as written, without the folder prefixes, the verbose
			// stamp or the overrides that Execute applies. A new document is built on each call,
			// so callers may change it freely.
			doc.LoadXml(xml) ;

			// done
			return doc ;
		}

		#endregion IDataImporter Members

		#region IDisposable Members

		/// <summary>
		/// Disposing does nothing and leaves m_config loaded; clearing the importer's state is done
		/// by CleanUp.
		/// </summary>
		public void Dispose()
		{

		}
		#endregion

		#region Private Members

        // schema to use
        private System.String xml = @"<SchemaDataImporter ImporterName=""Florida Importer"" ConfiguredName=""Florida Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""5432"" Verbose=""True"">
  <FileDataSource FilePath=""eptch.csv"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <StaffMember UniqueCompare=""{0}"" UniqueColumns=""0""><Property Name=""LocalStaffId"">
        <Source Column=""0"" Type=""String"" />
      </Property><Property Name=""StateStaffId"">
        <Source Column=""1"" Type=""String"" />
      </Property><Property Name=""LastName"">
        <FixCase>
          <Source Column=""3"" Type=""String"" />
        </FixCase>
      </Property><Property Name=""FirstName"">
        <FixCase>
          <Source Column=""2"" Type=""String"" />
        </FixCase>
      </Property><Property Name=""ImportLastName"">
        <FixCase>
          <Source Column=""3"" Type=""String"" />
        </FixCase>
      </Property><Property Name=""ImportFirstName"">
        <FixCase>
          <Source Column=""2"" Type=""String"" />
        </FixCase>
      </Property></StaffMember>
  </FileDataSource>
  <FileDataSource FilePath=""epstu.csv"" FieldCount=""30"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <Student UniqueCompare=""{0}"" UniqueColumns=""0"" Master=""1""><Property Name=""LocalStudentId"">
        <Source Column=""0"" Type=""String"" />
      </Property><Property Name=""StateStudentId"">
        <Source Column=""1"" Type=""String"" />
      </Property><Property Name=""GradeLevel"">
        <Enum Type=""dormevik.model.GradeLevel"">
          <Translate Type=""Int32"">
            <Source Column=""9"" Type=""String"" />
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
      </Property><Property Name=""HomeRoom""><Default Type=""String"" /></Property><Property Name=""ProgramStatus""><Property Name=""SpecialEducation"">
          <Enum Type=""dormevik.model.SpecialEducationStatus"">
            <Translate Type=""Int32"">
              <Source Column=""12"" Type=""String"" />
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
        </Property><Property Name=""GT"">
          <Enum Type=""dormevik.model.GTStatus"">
            <Translate Type=""Int32"">
              <Source Column=""13"" Type=""String"" />
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
              <Default Type=""Int32"" If=""V:26:L"">1</Default>
            </Translate>
          </Enum>
        </Property><Property Name=""Section504"">
          <Enum Type=""dormevik.model.Section504Status"">
            <Translate Type=""Int32"">
              <Source Column=""14"" Type=""String"" />
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property><Property Name=""AtRisk"">
          <Enum Type=""dormevik.model.AtRiskStatus"">
            <Translate Type=""Int32"">
              <Source Column=""15"" Type=""String"" />
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property><Property Name=""Bilingual"">
          <Enum Type=""dormevik.model.BilingualStatus"">
            <Translate Type=""Int32"">
              <Source Column=""16"" Type=""String"" />
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property><Property Name=""ESL"">
          <Enum Type=""dormevik.model.ESLStatus"">
            <Translate Type=""Int32"">
              <Source Column=""17"" Type=""String"" />
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""Yes"" Out=""1"" />
              <Value In=""No"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property><Property Name=""CareerTech"">
          <Enum Type=""dormevik.model.CareerTechStatus"">
            <Translate Type=""Int32"">
              <Source Column=""18"" Type=""String"" />
              <Value In=""0"" Out=""0"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property><Property Name=""Title1"">
          <Enum Type=""dormevik.model.Title1Status"">
            <Translate Type=""Int32"">
              <Source Column=""19"" Type=""String"" />
              <Value In=""6"" Out=""6"" />
              <Value In=""7"" Out=""7"" />
              <Value In=""8"" Out=""8"" />
              <Value In=""9"" Out=""9"" />
              <Value In=""0"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property><Property Name=""LEP"">
          <Enum Type=""dormevik.model.LEPStatus"">
            <Translate Type=""Int32"">
              <Source Column=""20"" Type=""String"" />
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
        </Property><Property Name=""EconomicDisadvantage"">
          <Enum Type=""dormevik.model.EconomicDisadvantageStatus"">
            <Translate Type=""Int32"">
              <Source Column=""21"" Type=""String"" />
              <Value In=""00"" Out=""0"" />
              <Value In=""01"" Out=""1"" />
              <Value In=""02"" Out=""2"" />
              <Value In=""98"" Out=""98"" />
              <Value In=""99"" Out=""98"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property><Property Name=""RTIStatus"">
          <Enum Type=""dormevik.model.RTIStatus"">
            <Translate Type=""Int32"">
              <Source Column=""22"" Type=""String"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
              <Value In=""Y"" Out=""4"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""0"" Out=""0"" />
              <Value In=""Yes"" Out=""4"" />
              <Value In=""No"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property><Property Name=""MigrantStatus""> <Enum Type=""dormevik.model.MigrantStatus"">
             <Translate Type=""Int32"">
              <Source Column=""28"" Type=""String"" />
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
        </Property><Property Name=""HomelessStatus""> <Enum Type=""dormevik.model.HomelessStatus"">
             <Translate Type=""Int32"">
              <Source Column=""29"" Type=""String"" />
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
        </Property></Property><Property Name=""Demographics""><Property Name=""Ethnicity""> <Enum Type=""dormevik.model.Ethnicity"">
            <Translate Type=""Int32"">
              <Source Column=""7"" Type=""String"" />
              <Value In="""" Out=""0"" />
              <Value In=""na"" Out=""0"" />
              <Value In=""NA"" Out=""0"" />
              <Value In=""1----"" Out=""9"" If=""V:25:No"" />
              <Value In=""-2---"" Out=""1"" If=""V:25:No"" />
              <Value In=""--3--"" Out=""2"" If=""V:25:No"" />
              <Value In=""---4-"" Out=""10"" If=""V:25:No"" />
              <Value In=""----5"" Out=""12"" If=""V:25:No"" />
              <Default Type=""Int32"">0</Default>
              <Default Type=""Int32"" If=""LS:7:6"">14</Default>
              <Default Type=""Int32"" If=""V:25:Yes"">8</Default>
            </Translate>
          </Enum>
        </Property><Property Name=""Gender"">
          <Enum Type=""dormevik.model.Gender"">
            <Translate Type=""Int32"">
              <Source Column=""6"" Type=""String"" />
              <Value In=""M"" Out=""0"" />
              <Value In=""F"" Out=""1"" />
              <Value In="""" Out=""2"" />
            </Translate>
          </Enum>
        </Property><Property Name=""BirthDate"">
          <Translate Type=""DateTime"">
            <Source Column=""8"" Type=""DateTime"" />
          </Translate>
        </Property><Property Name=""EnrollmentDate"">
          <Translate Type=""DateTime"">
            <Source Column=""23"" Type=""DateTime"" />
          </Translate>
        </Property><Property Name=""YearsInUSSchools"">
          <Translate>
            <Source Column=""24"" Type=""Int32"" />
          </Translate>
        </Property></Property><Property Name=""FirstName"">
        <FixCase>
          <Source Column=""2"" Type=""String"" />
        </FixCase>
      </Property><Property Name=""MiddleName"">
        <FixCase>
          <Source Column=""3"" Type=""String"" />
        </FixCase>
      </Property><Property Name=""LastName"">
        <FixCase>
          <Source Column=""4"" Type=""String"" />
        </FixCase>
      </Property><Property Name=""Suffix"">
          <Source Column=""5"" Type=""String"" />
      </Property><Property Name=""Campus"">
        <Campus>
          <Source Column=""10"" Type=""String"" />
        </Campus>
      </Property><Property Name=""AdvisorId"">
        <Lookup Type=""StaffMember"" UniqueColumns=""11"" />
      </Property><Property Name=""Username"">
        <Source Column=""0"" Type=""String"" />
      </Property></Student>
  </FileDataSource>
  <FileDataSource FilePath=""epcrs.csv"" FieldCount=""10"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <Course UniqueCompare=""{0}_{1}_{2}"" UniqueColumns=""2,6,7"" Master=""1""  SkipDuplicate=""True""><Property Name=""CourseTitle"">
        <Source Column=""1"" Type=""String"" />
      </Property><Property Name=""LocalCourseCode"">
        <Source Column=""2"" Type=""String"" />
      </Property><Property Name=""StateCourseCode"">
        <Default Type=""String"" />
      </Property><Property Name=""TermType"">
        <Enum Type=""dormevik.model.CourseType"">
            <Translate Type=""Int32"">
              <Source Column=""8"" Type=""String"" />
              <Value In=""0"" Out=""0"" />
              <Value In=""Y"" Out=""0"" />
              <Value In=""1"" Out=""4"" />
              <Value In=""2"" Out=""5"" />
              <Value In=""3"" Out=""1"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">1</Default>
            </Translate>
        </Enum>
      </Property><Property Name=""Campus"">
        <Campus>
          <Source Column=""6"" Type=""String"" />
        </Campus>
      </Property><Property Name=""SchoolYearId"">
        <Source Column=""7"" Type=""Int32"" />
      </Property></Course>
    <Section UniqueCompare=""{0}_{1}_{2}_{3}"" UniqueColumns=""2,3,6,7"" Master=""2"" SkipDuplicate=""True""><Property Name=""LocalCode"">
        <Source Column=""3"" Type=""String"" />
      </Property><Property Name=""StateCode"">
        <Default Type=""String"" />
      </Property><Property Name=""StaffId"">
        <Lookup Type=""StaffMember"" UniqueColumns=""0"" />
      </Property><Property Name=""AdvisorId"">
        <Lookup Type=""StaffMember"" UniqueColumns=""9"" />
      </Property><Property Name=""CourseId"">
        <Master Position=""1"" />
      </Property><Property Name=""PeriodStart"">
	    <Source Column=""5"" Type=""String"" />
      </Property><Property Name=""PeriodEnd"">
	    <Source Column=""5"" Type=""String"" />
      </Property></Section>
    <Term UniqueCompare=""{0}_{1}_{2}_{3}_{4}"" UniqueColumns=""2,3,6,7,4"">
		<Property Name=""TermNumber"">
	        <Source Column=""4"" Type=""Int32"" />
	      </Property><Property Name=""CourseId"">
	        <Master Position=""1"" />
	      </Property><Property Name=""SectionId"">
	        <Master Position=""2"" />
	      </Property>
	</Term>
  </FileDataSource>
  <FileDataSource FilePath=""EPSCH.csv"" FieldCount=""6"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}_{5}"" UniqueColumns=""0,1,2,4,5,3""><Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0"" />
      </Property><Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,3"" />
      </Property></RosterEntry>
  </FileDataSource>
</SchemaDataImporter>"; 

		#endregion Private Members
    }
}
