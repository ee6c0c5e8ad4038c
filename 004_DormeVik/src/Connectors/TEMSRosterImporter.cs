/*
 * Runs a scheduled roster import from a folder of CSV files by handing a built-in XML mapping
 * schema to a schema-driven importer. Prepare sets the current organization, loads the XML config
 * file and reads its verbose flag. Execute then copies the embedded schema, puts each data file
 * under the configured Folder, optionally replaces the staff key column, and calls the inner
 * importer's Prepare, Execute and CleanUp in that order. The loaded config, its path, the verbose
 * flag and the last exception are shared by all members, and every failing path stores its
 * exception for LastError. Save writes the config back to its path, CleanUp forgets it, and most
 * other interface members return fixed values.
 */
using System;
using System.Xml;
using DormeVik.Roster.Import;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;

namespace DormeVik.Connectors
{
	/// <summary>
	/// Holds one config document at a time: Prepare loads it and CleanUp releases it.
	/// </summary>
	public class TEMSRosterImporter : IDataImporter, IDisposable, ISchemaHolder
	{
		/// <summary>
		/// The schema-driven importer that reads the CSV files; it is assigned once in the
		/// constructor and disposed in Dispose.
		/// </summary>
		private readonly ISchemaDataImporter _schemaDataImporter;

		/// <summary>
		/// A caller may pass its own importer; when the argument is null, a default
		/// SchemaDataImporter is built instead.
		/// </summary>
		public TEMSRosterImporter(ISchemaDataImporter schemaDataImporter = null)
		{
			// Because of the ??, an importer that is passed in always takes the place of the
			// default.
			_schemaDataImporter = schemaDataImporter ?? new SchemaDataImporter(null, true, true);
		}

		/// <summary>
		/// Returns true once the config file has loaded. Execute and Save need this to have
		/// succeeded, because both of them read m_config.
		/// </summary>
		public bool Prepare(string configFile)
		{
			try
			{
				// hard code the organization for now.
				var org = new Organization("11111111-1111-1111-1111-111111111111");
				// The organization is replaced before the config file is touched, so the override
				// holds even when loading then fails.
				Organization.OverrideCurrentOrganization(org);

				// The path is kept so that Save can write back to the same file.
				cFile = configFile;
				m_config = new XmlDocument();
				m_config.Load(configFile);
				// Verbose is on unless the root attribute is exactly "False". A missing attribute
				// gives an empty string, which counts as on, and "false" in lower case also counts
				// as on, because the comparison is case-sensitive.
				m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
			}
			catch (Exception ex)
			{
				// Unlike Save, Prepare also reports the failure to ExceptionManager before
				// returning.
				ExceptionManager.ReportException(ex);
				m_last = ex;
				// A failed Load can leave a new but empty document here; setting it to null makes
				// the other members treat the importer as unconfigured.
				m_config = null;
				return false;
			}

			return true;
		}

		/// <summary>
		/// No listening mode exists. Both of these methods report failure, which fits the Scheduled
		/// trigger type below.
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
		/// After this call, Verbose falls back to m_verbose, and Execute and Save return false
		/// until Prepare runs again.
		/// </summary>
		public bool CleanUp()
		{
			m_config = null;
			cFile = string.Empty;
			return true;
		}

		/// <summary>
		/// Ignores both arguments and reports success without creating anything.
		/// </summary>
		public bool Create(string configFile, int importerId)
		{
			return true;
		}

		/// <summary>
		/// Writes back any change made through the Verbose setter. A failure is stored in LastError
		/// but not reported to ExceptionManager.
		/// </summary>
		public bool Save()
		{
			try
			{
				// If Prepare has not succeeded, m_config is null or cFile is empty, so this throws
				// and the method returns false.
				m_config.Save(cFile);
			}
			catch (Exception ex)
			{
				m_last = ex;
				return false;
			}

			return true;
		}

		/// <summary>
		/// No configuration control is offered, so callers always get null.
		/// </summary>
		public RosterImporterConfigControl GetConfigurationControl()
		{

			return null;
		}

		/// <summary>
		/// Holds the latest exception from Prepare, Save or Execute, or the inner importer's
		/// LastError when its run failed. It is never cleared when a later call succeeds.
		/// </summary>
		public Exception LastError
		{ get { return m_last; } }

		/// <summary>
		/// Fixed value: runs are scheduled and never triggered by listening.
		/// </summary>
		public TriggerType TriggerType
		{ get { return TriggerType.Scheduled; } }
		public SyncMode SynchronizationMode
		{ get { return SyncMode.Organization; } }

		/// <summary>
		/// Full comparison is allowed and change sets are not, matching AllowFullCompare="True" and
		/// AllowChangeSet="False" in the embedded schema.
		/// </summary>
		public bool AllowFullCompare
		{ get { return true; } }
		public bool AllowChangeSet
		{ get { return false; } }

		public string ImporterName
		{ get { return "TEMS Importer"; } }

		public string ConfiguredName
		{
			get => "TEMS";
		}
		
		/// <summary>
		/// Matches the ImporterId attribute written in the embedded schema.
		/// </summary>
		public int ImporterId
		{ get { return 1030; } }

		/// <summary>
		/// While a config is loaded, the value is read live from its root attribute; otherwise the
		/// cached m_verbose is used.
		/// </summary>
		public bool Verbose
		{
			get
			{
				if(m_config != null)
				{
					// Only the exact text "True" gives true here. So a config with no Verbose
					// attribute reads as false through this getter, while Prepare cached true for
					// the same file.
					if (m_config.DocumentElement.GetAttribute("Verbose") == "True") return true;
					else return false;
				}
				else
					return m_verbose;
			}
			set
			{
				// Cached so the setting survives when no config is loaded.
				m_verbose = value;
				// bool.ToString yields "True" or "False". These are exactly the strings that
				// Prepare and the getter compare against, so a value set here reads back
				// unchanged.
				if(m_config != null)
					m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
			}
		}

		/// <summary>
		/// Parses a fresh schema document from the embedded string on every call, so path changes
		/// never pile up across runs. It then runs the inner importer with the caller's import
		/// type. Any exception or inner failure gives false.
		/// </summary>
		public bool Execute(ImportType importType)
		{
			try
			{
				var nRet = true;
				var xml = new XmlDocument();
				xml.LoadXml(this.xml);
				// Replaces the schema's built-in Verbose="True" with the current setting, read
				// through the property.
				xml.DocumentElement.SetAttribute("Verbose", Verbose.ToString());
				// A relative name matches only the FileDataSource elements directly under the
				// root, of which the embedded schema has four.
				foreach (XmlElement e in xml.DocumentElement.SelectNodes("FileDataSource"))
				{
					// Example: with Folder "imports", the path "Roster.csv" becomes
					// "imports\Roster.csv". With no Folder attribute, it becomes "\Roster.csv",
					// because the backslash separator is always added.
					e.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + "\\"
						+ e.GetAttribute("FilePath"));
				}

				// Only a non-empty TeacherId replaces UniqueColumns on the first StaffMember
				// element, which is the Teachers.csv mapping. Otherwise that element keeps its
				// column "0".
				if (m_config.DocumentElement.GetAttribute("TeacherId") != string.Empty)
				{
					((XmlElement)xml.DocumentElement.SelectSingleNode("FileDataSource/StaffMember")).SetAttribute("UniqueColumns"
					, m_config.DocumentElement.GetAttribute("TeacherId"));
				}

				// The order is fixed: the inner importer is prepared with the finished document
				// first, then executed, and cleaned up only after a successful run.
				_schemaDataImporter.Prepare(xml);
				nRet = _schemaDataImporter.Execute(importType);
				if(!nRet)
				{
					// The inner error is copied so that LastError explains the failure, and the
					// method returns before the inner CleanUp is reached.
					m_last = _schemaDataImporter.LastError;
					return false;
				}
				_schemaDataImporter.CleanUp();

				// nRet is true at this point, because the false case has already returned.
				return nRet;
			}
			catch (Exception ex)
			{
				// An exception from XML handling, from config access or from the inner importer is
				// reported and stored, and the caller gets false instead of an exception.
				ExceptionManager.ReportException(ex);
				m_last = ex;
				return false;
			}
		}

		/// <summary>
		/// Returns a new document on each call, so callers may change it freely. It holds the bare
		/// file names and Verbose="True", not the folder paths and flag that Execute applies.
		/// </summary>
		public XmlDocument GetSchemaXmlDocument()
		{
			var configDoc = new XmlDocument();
			configDoc.LoadXml(xml);
			return configDoc;
		}

		public void Dispose()
		{
			// Only the inner importer is disposed; the XmlDocument fields hold no disposable
			// resources.
			_schemaDataImporter?.Dispose();
		}

		/// <summary>
		/// The config path from Prepare; it is empty before Prepare and after CleanUp.
		/// </summary>
		private string cFile = string.Empty;
		/// <summary>
		/// The loaded config, whose root supplies the Verbose, Folder and TeacherId attributes. It
		/// is null when Prepare has not run, has failed, or CleanUp has run.
		/// </summary>
		private XmlDocument m_config = null;
		/// <summary>
		/// Backs LastError; it is only overwritten and never reset.
		/// </summary>
		private Exception m_last = null;
		/// <summary>
		/// The fallback flag when no config is loaded; it stays false until Prepare or the setter
		/// assigns it.
		/// </summary>
		private bool m_verbose;

		/// <summary>
		/// The embedded mapping schema: four FileDataSource elements, each naming a CSV file and
		/// its field count. Properties take a Column through Source, and Translate turns each
		/// listed In code into its Out value, using Default when no code matches. For example, a
		/// GradeLevel cell of "07" or "7" gives 7, "GD" gives 12, and an unlisted code gives 0.
		/// Gender has no Default. Each row of Courses and Sections.csv carries Course, Section and
		/// two Term elements, and Roster.csv carries two RosterEntry elements. Within each pair,
		/// the elements differ in their If value, in the trailing quoted "1" or "2" in
		/// UniqueColumns, and for Term in the TermNumber default.
		/// </summary>
		private readonly string xml =
				"<SchemaDataImporter ImporterName=\"TEMS Data Importer\" ConfiguredName=\"TEMS Data Importer\" AllowChangeSet=\"False\""
				+ " AllowFullCompare=\"True\" ImporterId=\"1030\" Verbose=\"True\">"
				+ "  <FileDataSource FilePath=\"Teachers.csv\" FieldCount=\"4\" Quote=\"&quot;\" DateFormat=\"MM/dd/yyyy\">"
				+ "    <StaffMember UniqueCompare=\"{0}\" UniqueColumns=\"0\">"
				+ "      <Property Name=\"LocalStaffId\">"
				+ "        <Source Column=\"0\" Type=\"String\"></Source>"
				+ "      </Property>"
				+ "      <Property Name=\"StateStaffId\">"
				+ "        <Source Column=\"1\" Type=\"String\"></Source>"
				+ "      </Property>"
				+ "      <Property Name=\"LastName\">"
				+ "        <FixCase>"
				+ "          <Source Column=\"3\" Type=\"String\"></Source>"
				+ "        </FixCase>"
				+ "      </Property>"
				+ "      <Property Name=\"FirstName\">"
				+ "        <FixCase>"
				+ "          <Source Column=\"2\" Type=\"String\"></Source>"
				+ "        </FixCase>"
				+ "      </Property>"
				+ "      <Property Name=\"ImportLastName\">"
				+ "        <FixCase>"
				+ "          <Source Column=\"3\" Type=\"String\"></Source>"
				+ "        </FixCase>"
				+ "      </Property>"
				+ "      <Property Name=\"ImportFirstName\">"
				+ "        <FixCase>"
				+ "          <Source Column=\"2\" Type=\"String\"></Source>"
				+ "        </FixCase>"
				+ "      </Property>"
				+ "    </StaffMember>"
				+ "  </FileDataSource>"
				+ "  <FileDataSource FilePath=\"Student.csv\" FieldCount=\"24\" Quote=\"&quot;\" DateFormat=\"MM/dd/yyyy\">"
				+ "    <Student UniqueCompare=\"{0}\" UniqueColumns=\"0\" Master=\"1\">"
				+ "      <Property Name=\"LocalStudentId\">"
				+ "        <Source Column=\"0\" Type=\"String\"></Source>"
				+ "      </Property>"
				+ "      <Property Name=\"StateStudentId\">"
				+ "        <Source Column=\"1\" Type=\"String\"></Source>"
				+ "      </Property>"
				+ "      <Property Name=\"GradeLevel\">"
				+ "        <Enum Type=\"dormevik.model.GradeLevel\">"
				+ "          <Translate Type=\"Int32\">"
				+ "            <Source Column=\"9\" Type=\"String\"></Source>"
				+ "            <Value In=\"EE\" Out=\"-2\" />"
				+ "            <Value In=\"PK\" Out=\"-1\" />"
				+ "            <Value In=\"KG\" Out=\"0\" />"
				+ "            <Value In=\"01\" Out=\"1\" />"
				+ "            <Value In=\"1\" Out=\"1\" />"
				+ "            <Value In=\"02\" Out=\"2\" />"
				+ "            <Value In=\"2\" Out=\"2\" />"
				+ "            <Value In=\"03\" Out=\"3\" />"
				+ "            <Value In=\"3\" Out=\"3\" />"
				+ "            <Value In=\"04\" Out=\"4\" />"
				+ "            <Value In=\"4\" Out=\"4\" />"
				+ "            <Value In=\"05\" Out=\"5\" />"
				+ "            <Value In=\"5\" Out=\"5\" />"
				+ "            <Value In=\"06\" Out=\"6\" />"
				+ "            <Value In=\"6\" Out=\"6\" />"
				+ "            <Value In=\"07\" Out=\"7\" />"
				+ "            <Value In=\"7\" Out=\"7\" />"
				+ "            <Value In=\"08\" Out=\"8\" />"
				+ "            <Value In=\"8\" Out=\"8\" />"
				+ "            <Value In=\"09\" Out=\"9\" />"
				+ "            <Value In=\"9\" Out=\"9\" />"
				+ "            <Value In=\"10\" Out=\"10\" />"
				+ "            <Value In=\"11\" Out=\"11\" />"
				+ "            <Value In=\"12\" Out=\"12\" />"
				+ "            <Value In=\"GD\" Out=\"12\" />"
				+ "            <Default Type=\"String\">0</Default>"
				+ "          </Translate>"
				+ "        </Enum>"
				+ "      </Property>"
				+ "      <Property Name=\"HomeRoom\">"
				+ "        <Default Type=\"String\"></Default>"
				+ "      </Property>"
				+ "      <Property Name=\"ProgramStatus\">"
				+ "        <Property Name=\"SpecialEducation\">"
				+ "          <Enum Type=\"dormevik.model.SpecialEducationStatus\">"
				+ "            <Translate Type=\"Int32\">"
				+ "              <Source Column=\"12\" Type=\"String\"></Source>"
				+ "              <Value In=\"Y\" Out=\"1\" />"
				+ "              <Value In=\"N\" Out=\"0\" />"
				+ "              <Value In=\"1\" Out=\"1\" />"
				+ "              <Value In=\"0\" Out=\"0\" />"
				+ "              <Value In=\"\" Out=\"0\" />"
				+ "              <Default Type=\"Int32\">0</Default>"
				+ "            </Translate>"
				+ "          </Enum>"
				+ "        </Property>"
				+ "        <Property Name=\"GT\">"
				+ "          <Enum Type=\"dormevik.model.GTStatus\">"
				+ "            <Translate Type=\"Int32\">"
				+ "              <Source Column=\"13\" Type=\"String\"></Source>"
				+ "              <Value In=\"Y\" Out=\"1\" />"
				+ "              <Value In=\"N\" Out=\"0\" />"
				+ "              <Value In=\"1\" Out=\"1\" />"
				+ "              <Value In=\"0\" Out=\"0\" />"
				+ "              <Value In=\"\" Out=\"0\" />"
				+ "              <Default Type=\"Int32\">0</Default>"
				+ "            </Translate>"
				+ "          </Enum>"
				+ "        </Property>"
				+ "        <Property Name=\"Section504\">"
				+ "          <Enum Type=\"dormevik.model.Section504Status\">"
				+ "            <Translate Type=\"Int32\">"
				+ "              <Source Column=\"14\" Type=\"String\"></Source>"
				+ "              <Value In=\"Y\" Out=\"1\" />"
				+ "              <Value In=\"N\" Out=\"0\" />"
				+ "              <Value In=\"1\" Out=\"1\" />"
				+ "              <Value In=\"0\" Out=\"0\" />"
				+ "              <Value In=\"\" Out=\"0\" />"
				+ "              <Default Type=\"Int32\">0</Default>"
				+ "            </Translate>"
				+ "          </Enum>"
				+ "        </Property>"
				+ "        <Property Name=\"AtRisk\">"
				+ "          <Enum Type=\"dormevik.model.AtRiskStatus\">"
				+ "            <Translate Type=\"Int32\">"
				+ "              <Source Column=\"15\" Type=\"String\"></Source>"
				+ "              <Value In=\"Y\" Out=\"1\" />"
				+ "              <Value In=\"N\" Out=\"0\" />"
				+ "              <Value In=\"1\" Out=\"1\" />"
				+ "              <Value In=\"0\" Out=\"0\" />"
				+ "              <Value In=\"\" Out=\"0\" />"
				+ "              <Default Type=\"Int32\">0</Default>"
				+ "            </Translate>"
				+ "          </Enum>"
				+ "        </Property>"
				+ "        <Property Name=\"Bilingual\">"
				+ "          <Enum Type=\"dormevik.model.BilingualStatus\">"
				+ "            <Translate Type=\"Int32\">"
				+ "              <Source Column=\"16\" Type=\"String\"></Source>"
				+ "              <Value In=\"Y\" Out=\"1\" />"
				+ "              <Value In=\"N\" Out=\"0\" />"
				+ "              <Value In=\"1\" Out=\"1\" />"
				+ "              <Value In=\"0\" Out=\"0\" />"
				+ "              <Value In=\"\" Out=\"0\" />"
				+ "              <Default Type=\"Int32\">0</Default>"
				+ "            </Translate>"
				+ "          </Enum>"
				+ "        </Property>"
				+ "        <Property Name=\"ESL\">"
				+ "          <Enum Type=\"dormevik.model.ESLStatus\">"
				+ "            <Translate Type=\"Int32\">"
				+ "              <Source Column=\"17\" Type=\"String\"></Source>"
				+ "              <Value In=\"Y\" Out=\"1\" />"
				+ "              <Value In=\"N\" Out=\"0\" />"
				+ "              <Value In=\"1\" Out=\"1\" />"
				+ "              <Value In=\"0\" Out=\"0\" />"
				+ "              <Value In=\"\" Out=\"0\" />"
				+ "              <Default Type=\"Int32\">0</Default>"
				+ "            </Translate>"
				+ "          </Enum>"
				+ "        </Property>"
				+ "        <Property Name=\"CareerTech\">"
				+ "          <Enum Type=\"dormevik.model.CareerTechStatus\">"
				+ "            <Translate Type=\"Int32\">"
				+ "              <Source Column=\"18\" Type=\"String\"></Source>"
				+ "              <Value In=\"0\" Out=\"0\" />"
				+ "              <Value In=\"1\" Out=\"1\" />"
				+ "              <Value In=\"2\" Out=\"2\" />"
				+ "              <Value In=\"3\" Out=\"3\" />"
				+ "              <Value In=\"\" Out=\"0\" />"
				+ "              <Default Type=\"Int32\">0</Default>"
				+ "            </Translate>"
				+ "          </Enum>"
				+ "        </Property>"
				+ "        <Property Name=\"Title1\">"
				+ "          <Enum Type=\"dormevik.model.Title1Status\">"
				+ "            <Translate Type=\"Int32\">"
				+ "              <Source Column=\"19\" Type=\"String\"></Source>"
				+ "              <Value In=\"6\" Out=\"6\" />"
				+ "              <Value In=\"7\" Out=\"7\" />"
				+ "              <Value In=\"8\" Out=\"8\" />"
				+ "              <Value In=\"9\" Out=\"9\" />"
				+ "              <Value In=\"0\" Out=\"0\" />"
				+ "              <Value In=\"\" Out=\"0\" />"
				+ "              <Default Type=\"Int32\">0</Default>"
				+ "            </Translate>"
				+ "          </Enum>"
				+ "        </Property>"
				+ "        <Property Name=\"LEP\">"
				+ "          <Enum Type=\"dormevik.model.LEPStatus\">"
				+ "            <Translate Type=\"Int32\">"
				+ "              <Source Column=\"20\" Type=\"String\"></Source>"
				+ "              <Value In=\"N\" Out=\"0\" />"
				+ "              <Value In=\"C\" Out=\"1\" />"
				+ "              <Value In=\"F\" Out=\"2\" />"
				+ "              <Value In=\"S\" Out=\"3\" />"
				+ "              <Value In=\"1\" Out=\"1\" />"
				+ "              <Value In=\"2\" Out=\"2\" />"
				+ "              <Value In=\"3\" Out=\"3\" />"
				+ "			  <Value In=\"4\" Out=\"4\" />"
				+ "              <Value In=\"5\" Out=\"5\" />"
				+ "              <Value In=\"\" Out=\"0\" />"
				+ "              <Default Type=\"Int32\">0</Default>"
				+ "            </Translate>"
				+ "          </Enum>"
				+ "        </Property>"
				+ "        <Property Name=\"EconomicDisadvantage\">"
				+ "          <Enum Type=\"dormevik.model.EconomicDisadvantageStatus\">"
				+ "            <Translate Type=\"Int32\">"
				+ "              <Source Column=\"21\" Type=\"String\"></Source>"
				+ "              <Value In=\"00\" Out=\"0\" />"
				+ "              <Value In=\"0\" Out=\"0\" />"
				+ "              <Value In=\"01\" Out=\"1\" />"
				+ "              <Value In=\"1\" Out=\"1\" />"
				+ "              <Value In=\"02\" Out=\"2\" />"
				+ "              <Value In=\"2\" Out=\"2\" />"
				+ "              <Value In=\"98\" Out=\"98\" />"
				+ "              <Value In=\"99\" Out=\"98\" />"
				+ "              <Value In=\"\" Out=\"0\" />"
				+ "              <Default Type=\"Int32\">0</Default>"
				+ "            </Translate>"
				+ "          </Enum>"
				+ "        </Property>"
				+ "        <Property Name=\"MigrantStatus\"> "
				+ "         <Enum Type=\"dormevik.model.MigrantStatus\">"
				+ "             <Translate Type=\"Int32\">"
				+ "              <Source Column=\"22\" Type=\"String\"></Source>"
				+ "              <Value In=\"Y\" Out=\"1\" />"
				+ "              <Value In=\"y\" Out=\"1\" />"
				+ "              <Value In=\"YES\" Out=\"1\" />"
				+ "              <Value In=\"yes\" Out=\"1\" />"
				+ "              <Value In=\"1\" Out=\"1\" />"
				+ "              <Value In=\"N\" Out=\"0\" />"
				+ "              <Value In=\"n\" Out=\"0\" />"
				+ "              <Value In=\"NO\" Out=\"0\" />"
				+ "              <Value In=\"no\" Out=\"0\" />"
				+ "              <Value In=\"0\" Out=\"0\" />"
				+ "              <Value In=\"\" Out=\"0\" />"
				+ "              <Default Type=\"Int32\">0</Default>"
				+ "            </Translate>"
				+ "          </Enum>"
				+ "        </Property>"
				+ "        <Property Name=\"HomelessStatus\"> "
				+ "         <Enum Type=\"dormevik.model.HomelessStatus\">"
				+ "             <Translate Type=\"Int32\">"
				+ "              <Source Column=\"23\" Type=\"String\"></Source>"
				+ "              <Value In=\"Y\" Out=\"1\" />"
				+ "              <Value In=\"y\" Out=\"1\" />"
				+ "              <Value In=\"YES\" Out=\"1\" />"
				+ "              <Value In=\"yes\" Out=\"1\" />"
				+ "              <Value In=\"1\" Out=\"1\" />"
				+ "              <Value In=\"N\" Out=\"0\" />"
				+ "              <Value In=\"n\" Out=\"0\" />"
				+ "              <Value In=\"NO\" Out=\"0\" />"
				+ "              <Value In=\"no\" Out=\"0\" />"
				+ "              <Value In=\"0\" Out=\"0\" />"
				+ "              <Value In=\"\" Out=\"0\" />"
				+ "              <Default Type=\"Int32\">0</Default>"
				+ "            </Translate>"
				+ "          </Enum>"
				+ "        </Property>"
				+ "      </Property>"
				+ "      <Property Name=\"Demographics\">"
				+ "        <Property Name=\"Ethnicity\">"
				+ "          <Enum Type=\"dormevik.model.Ethnicity\">"
				+ "            <Translate Type=\"Int32\">"
				+ "              <Source Column=\"7\" Type=\"String\"></Source>"
				+ "              <Value In=\"1\" Out=\"1\" />"              
				+ "              <Value In=\"2\" Out=\"9\" />"
				+ "              <Value In=\"3\" Out=\"2\" />"
				+ "              <Value In=\"4\" Out=\"8\" />"
				+ "              <Value In=\"5\" Out=\"12\" />"
				+ "              <Value In=\"6\" Out=\"10\" />"
				+ "              <Value In=\"7\" Out=\"14\" />"
				+ "              <Value In=\"\" Out=\"0\" />"
				+ "              <Value In=\"0\" Out=\"0\" />"
				+ "              <Default Type=\"Int32\">0</Default>"
				+ "            </Translate>"
				+ "          </Enum>"
				+ "        </Property>"
				+ "        <Property Name=\"Gender\">"
				+ "          <Enum Type=\"dormevik.model.Gender\">"
				+ "            <Translate Type=\"Int32\">"
				+ "              <Source Column=\"6\" Type=\"String\"></Source>"
				+ "              <Value In=\"M\" Out=\"0\" />"
				+ "              <Value In=\"F\" Out=\"1\" />"
				+ "              <Value In=\"\" Out=\"2\" />"
				+ "            </Translate>"
				+ "          </Enum>"
				+ "        </Property>"
				+ "        <Property Name=\"BirthDate\">"
				+ "          <Translate Type=\"DateTime\">"
				+ "            <Source Column=\"8\" Type=\"DateTime\"></Source>"
				+ "          </Translate>"
				+ "        </Property>"
				+ "      </Property>"
				+ "      <Property Name=\"FirstName\">"
				+ "        <FixCase>"
				+ "          <Source Column=\"2\" Type=\"String\"></Source>"
				+ "        </FixCase>"
				+ "      </Property>"
				+ "      <Property Name=\"MiddleName\">"
				+ "        <FixCase>"
				+ "          <Source Column=\"3\" Type=\"String\"></Source>"
				+ "        </FixCase>"
				+ "      </Property>"
				+ "      <Property Name=\"LastName\">"
				+ "        <FixCase>"
				+ "          <Source Column=\"4\" Type=\"String\"></Source>"
				+ "        </FixCase>"
				+ "      </Property>"
				+ "      <Property Name=\"Suffix\">"
				+ "          <Source Column=\"5\" Type=\"String\"></Source>"
				+ "      </Property>"
				+ "      <Property Name=\"Campus\">"
				+ "        <Campus>"
				+ "          <Source Column=\"10\" Type=\"String\"></Source>"
				+ "        </Campus>"
				+ "      </Property>"
				+ "      <Property Name=\"AdvisorId\">"
				+ "          <Lookup Type=\"StaffMember\" UniqueColumns=\"11\"></Lookup>"
				+ "      </Property>"
				+ "      <Property Name=\"Username\">"
				+ "        <Source Column=\"0\" Type=\"String\"></Source>"
				+ "      </Property>"
				+ "    </Student>"
				+ "  </FileDataSource>"
				+ "  <FileDataSource FilePath=\"Courses and Sections.csv\" FieldCount=\"9\" Quote=\"&quot;\" DateFormat=\"MM/dd/yyyy\">"
				+ "    <Course UniqueCompare=\"{0}{1}{2}\" UniqueColumns=\"2,6,7\" Master=\"1\"  SkipDuplicate=\"True\">"
				+ "      <Property Name=\"CourseTitle\">"
				+ "        <Source Column=\"1\" Type=\"String\"></Source>"
				+ "      </Property>"
				+ "      <Property Name=\"LocalCourseCode\">"
				+ "        <Source Column=\"2\" Type=\"String\"></Source>"
				+ "      </Property>"
				+ "      <Property Name=\"StateCourseCode\">"
				+ "        <Default Type=\"String\"></Default>"
				+ "      </Property>"
				+ "      <Property Name=\"TermType\">"
				+ "        <Enum Type=\"dormevik.model.CourseType\">"
				+ "            <Translate Type=\"Int32\">"
				+ "              <Source Column=\"8\" Type=\"String\"></Source>"
				+ "              <Value In=\"0\" Out=\"0\" />"
				+ "              <Value In=\"1\" Out=\"4\" />"
				+ "              <Value In=\"2\" Out=\"5\" />"
				+ "              <Value In=\"3\" Out=\"1\" />"
				+ "              <Value In=\"\" Out=\"0\" />"
				+ "            </Translate>"
				+ "        </Enum>"
				+ "      </Property>"
				+ "      <Property Name=\"Campus\">"
				+ "        <Campus>"
				+ "          <Source Column=\"6\" Type=\"String\"></Source>"
				+ "        </Campus>"
				+ "      </Property>"
				+ "      <Property Name=\"SchoolYearId\">"
				+ "        <Source Column=\"7\" Type=\"Int32\"></Source>"
				+ "      </Property>"
				+ "    </Course>"
				+ "    <Section UniqueCompare=\"{0}{1}{2}{3}\" UniqueColumns=\"2,3,6,7\" Master=\"2\" SkipDuplicate=\"True\">"
				+ "      <Property Name=\"LocalCode\">"
				+ "        <Source Column=\"3\" Type=\"String\"></Source>"
				+ "      </Property>"
				+ "      <Property Name=\"StateCode\">"
				+ "        <Default Type=\"String\"></Default>"
				+ "      </Property>"
				+ "      <Property Name=\"StaffId\">"
				+ "        <Lookup Type=\"StaffMember\" UniqueColumns=\"0\"></Lookup>"
				+ "      </Property>"
				+ "      <Property Name=\"CourseId\">"
				+ "        <Master Position=\"1\"/>"
				+ "      </Property>"
				+ "      <Property Name=\"PeriodStart\">"
				+ "	    <Source Column=\"5\" Type=\"String\"></Source>"
				+ "      </Property>"
				+ "      <Property Name=\"PeriodEnd\">"
				+ "	    <Source Column=\"5\" Type=\"String\"></Source>"
				+ "      </Property>"
				+ "    </Section>"
				+ "    <Term UniqueCompare=\"{0}{1}{2}{3}{4}\" If=\"V:4:1,V:4:3\" UniqueColumns=\"2,3,6,7,&quot;1&quot;\">"
				+ "      <Property Name=\"TermNumber\">"
				+ "        <Default Type=\"Int32\">1</Default>"
				+ "      </Property>"
				+ "      <Property Name=\"CourseId\">"
				+ "        <Master Position=\"1\"/>"
				+ "      </Property>"
				+ "      <Property Name=\"SectionId\">"
				+ "        <Master Position=\"2\"/>"
				+ "      </Property>"
				+ "    </Term>"
				+ "    <Term UniqueCompare=\"{0}{1}{2}{3}{4}\" If=\"V:4:2,V:4:3\" UniqueColumns=\"2,3,6,7,&quot;2&quot;\">"
				+ "      <Property Name=\"TermNumber\">"
				+ "        <Default Type=\"Int32\">2</Default>"
				+ "      </Property>"
				+ "      <Property Name=\"CourseId\">"
				+ "        <Master Position=\"1\"/>"
				+ "      </Property>"
				+ "      <Property Name=\"SectionId\">"
				+ "        <Master Position=\"2\"/>"
				+ "      </Property>"
				+ "    </Term>"
				+ "  </FileDataSource>"
				+ "  <FileDataSource FilePath=\"Roster.csv\" FieldCount=\"6\" Quote=\"&quot;\" DateFormat=\"MM/dd/yyyy\">"
				+ "    <RosterEntry UniqueCompare=\"{0}{1}{2}{3}{4}{5}\" If=\"V:3:1,V:3:3\" UniqueColumns=\"0,1,2,4,5,&quot;1&quot;\">"
				+ "      <Property Name=\"StudentId\">"
				+ "        <Lookup Type=\"Student\" UniqueColumns=\"0\"></Lookup>"
				+ "      </Property>"
				+ "      <Property Name=\"TermId\">"
				+ "        <Lookup Type=\"Term\" UniqueColumns=\"1,2,4,5,&quot;1&quot;\"></Lookup>"
				+ "      </Property>"
				+ "    </RosterEntry>"
				+ "    <RosterEntry UniqueCompare=\"{0}{1}{2}{3}{4}{5}\" If=\"V:3:2,V:3:3\" UniqueColumns=\"0,1,2,4,5,&quot;2&quot;\">"
				+ "      <Property Name=\"StudentId\">"
				+ "        <Lookup Type=\"Student\" UniqueColumns=\"0\"></Lookup>"
				+ "      </Property>"
				+ "      <Property Name=\"TermId\">"
				+ "        <Lookup Type=\"Term\" UniqueColumns=\"1,2,4,5,&quot;2&quot;\"></Lookup>"
				+ "      </Property>"
				+ "    </RosterEntry>"
				+ "  </FileDataSource>"
				+ "</SchemaDataImporter>";
	}
}
