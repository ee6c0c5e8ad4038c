/*
 * Imports staff, students, courses, sections, terms and roster entries from four SQL query sources
 * by handing an embedded XML schema to SchemaDataImporter. Prepare must run first: it overrides
 * the current organization with a fixed one, loads the XML configuration file from the given path,
 * and caches its Verbose flag. Execute then parses a fresh copy of the embedded schema, stamps the
 * current Verbose value and the configuration's ConnectionString onto it, and runs a
 * SchemaDataImporter over it. Save writes the configuration document back to the same path, and
 * CleanUp drops both. Failures in Prepare, Save and Execute are stored for LastError and reported
 * as a false return.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using DormeVik.Roster.Import;
using System.Xml.XPath;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;
using DormeVik.Utility;
namespace DormeVik.Connectors
{
	/// <summary>
	/// Scheduled, organization-wide importer whose only mutable state is the loaded configuration
	/// document, its file path, a cached verbose flag and the last caught exception. Most interface
	/// members return fixed values; the work happens in Prepare, Execute and Save.
	/// </summary>
	public class ChanceryHDRosterImporter : IDataImporter, IDisposable, ISchemaHolder
	{
		/// <summary>
		/// Verbose value cached by Prepare and by the Verbose setter. The Verbose getter falls back
		/// to it only while no configuration document is loaded, for example before Prepare or
		/// after CleanUp.
		/// </summary>
		bool m_verbose;

		/// <summary>
		/// Loads the configuration and returns true, or stores the exception and returns false. Its
		/// success is a precondition for Execute and Save, which both dereference m_config.
		/// </summary>
		public bool Prepare(string configFile)
		{
			try
			{
				// The organization override runs before the file is loaded, so it stays in effect
				// even when loading then fails and the method returns false.
				Organization org = new Organization("11111111-1111-1111-1111-111111111111");
				Organization.OverrideCurrentOrganization(org);
				// The path is kept so that Save can write back to the same file.
				cFile = configFile;
				m_config = new XmlDocument();
				m_config.Load(configFile);
				// Any value other than exactly "False" enables verbose mode. A missing attribute
				// gives an empty string from GetAttribute, so it also counts as true.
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
		/// Both listening methods do nothing and return false; TriggerType reports Scheduled.
		/// </summary>
		public bool StartListening() { return false; }
		public bool StopListening() { return false; }
		/// <summary>
		/// After this, Save and Execute dereference a null m_config; the exception is caught and
		/// they return false with LastError set, until Prepare is called again.
		/// </summary>
		public bool CleanUp()
		{
			m_config = null;
			cFile = string.Empty;
			return true;
		}
		/// <summary>
		/// Creates nothing and always reports success.
		/// </summary>
		public bool Create(string configFile, int importerId) { return true; }
		/// <summary>
		/// Persists the in-memory configuration, including any Verbose value written by the setter,
		/// to the path given to Prepare. Unlike Prepare and Execute, a failure here is only stored
		/// in m_last and is not passed to ExceptionManager.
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
		/// Holds the most recent exception or importer error. It is never cleared by a later
		/// successful call, so it can describe an earlier failure.
		/// </summary>
		public Exception LastError { get { return m_last; } }
		public TriggerType TriggerType { get { return TriggerType.Scheduled; } }
		public SyncMode SynchronizationMode { get { return SyncMode.Organization; } }
		public bool AllowFullCompare { get { return true; } }
		public bool AllowChangeSet { get { return false; } }
		public string ImporterName { get { return "ChanceryHD DB Importer"; } }
		public string ConfiguredName { get { return "ChanceryHD"; } }
		/// <summary>
		/// Same number as the ImporterId attribute on the root of the embedded schema.
		/// </summary>
		public int ImporterId { get { return 1080; } }
		/// <summary>
		/// Reads and writes the flag in the loaded configuration when there is one, otherwise in
		/// m_verbose. Execute copies this value into the schema it runs.
		/// </summary>
		public bool Verbose
		{
			get {
				if (m_config != null)
				{
					// Only exactly "True" counts here, while Prepare treats anything but "False"
					// as true. With the attribute missing, m_verbose is true after Prepare, but
					// this getter returns false while the document is loaded.
					if (m_config.DocumentElement.GetAttribute("Verbose") == "True")
						return true;
					else
						return false;
				}
				else
					return m_verbose; }
			// bool.ToString yields "True" or "False", the exact strings the getter and Prepare
			// compare against. The change reaches the file only when Save is called.
			set
			{
				m_verbose = value;
				if (m_config != null)
				m_config.DocumentElement.SetAttribute("Verbose", value.ToString() );
			}
		}
		/// <summary>
		/// Returns true only when the schema importer reports success. Any exception, including one
		/// from an m_config left null by a failed Prepare or by CleanUp, is reported, stored in
		/// m_last, and turned into false.
		/// </summary>
		public bool Execute(ImportType importType)
		{
			try
			{
				bool result = true;
				// A fresh document is parsed from the schema on each run, so the attributes set
				// below never accumulate in the xml field. Lookup keys in the schema must stay in
				// step with the keys they point to. The StaffMember key uses column 0 of the
				// teacher query, and lookups into it supply column 10 of the student query and
				// column 0 of the course query. Each RosterEntry term lookup names four roster
				// columns plus a quoted term number, the same shape as the Term key.
				XmlDocument auto = new XmlDocument();
				auto.LoadXml(xml);
				// Overrides the literal Verbose="True" in the schema with the current Verbose
				// property value.
				auto.DocumentElement.SetAttribute("Verbose", Verbose.ToString());
				// Selects only the direct MSSQLDataSource children of the root. The schema has
				// four of them: teachers, students, courses and roster. Each gets the
				// configuration's ConnectionString; if the configuration lacks that attribute,
				// GetAttribute supplies an empty string.
				foreach (XmlElement source in auto.DocumentElement.SelectNodes("MSSQLDataSource"))
				{
					source.SetAttribute("ConnectionString", m_config.DocumentElement.GetAttribute("ConnectionString"));
					string qs = source.GetAttribute("QueryString");
					source.SetAttribute("QueryString", qs);
				}
				// The using block disposes the importer on every path out of it, including the
				// early return on failure and any exception caught below.
				using (SchemaDataImporter importer = new SchemaDataImporter(null, true, true))
				{
					importer.Prepare(auto);
					result = importer.Execute(importType);
					// On failure the importer's own error replaces m_last, and CleanUp is skipped;
					// disposal still runs.
					if (!result)
					{
						m_last = importer.LastError;
						return false;
					}
					importer.CleanUp();
				}
				return result;
			}
			catch(Exception e)
			{
				ExceptionManager.ReportException(e);
				m_last = e;
				return false;
			}
		}
		public void Dispose() { }
		/// <summary>
		/// Null until Prepare succeeds, and again after a failed Prepare or CleanUp.
		/// </summary>
		XmlDocument m_config = null;

		/// <summary>
		/// Path of the configuration file loaded by Prepare; Save writes to it, and CleanUp resets
		/// it to empty.
		/// </summary>
		string cFile = string.Empty;
		Exception m_last = null;
		/// <summary>
		/// Returns a new parse of the embedded schema on each call, so callers can modify it
		/// without affecting later calls or Execute. It has no ConnectionString on its data
		/// sources, and its Verbose is the literal "True".
		/// </summary>
		public XmlDocument GetSchemaXmlDocument()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			return doc;
		}
		/// <summary>
		/// Each MSSQLDataSource runs one query. Its child elements name an entity, the columns
		/// forming its key (UniqueColumns), and properties filled from numbered Source columns,
		/// fixed Default values, Lookups or Translate tables. A Translate maps raw codes through
		/// Value In/Out pairs: a grade of "05" or "5" both give 5, and "GD" gives 12. The four Term
		/// elements, and likewise the four RosterEntry elements, carry If lists of term codes:
		/// "FYT" is listed for all four term numbers, "Q12" for terms 1 and 2, "S2" only for term
		/// 2.
		/// </summary>
		string xml = @"<SchemaDataImporter ImporterName=""ChanceryHD DB Data Importer"" ConfiguredName=""ChanceryHD DB Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1080"" Verbose=""True"">
  <MSSQLDataSource QueryString=""SELECT * FROM EVROTRA_TEACHERS;"">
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
  <MSSQLDataSource QueryString=""SELECT * FROM EVROTRA_STUDENTS;"">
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
          <Source Column=""3"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""MiddleName"">
        <FixCase>
          <Source Column=""4"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""LastName"">
        <FixCase>
          <Source Column=""2"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""HomeRoom"">
        <Default Type=""String""></Default>
      </Property>
      <Property Name=""Demographics"">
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
        <Property Name=""Ethnicity"">
          <Enum Type=""dormevik.model.Ethnicity"">
            <Translate Type=""Int32"">
              <Source Column=""6"" Type=""String""></Source>
              <Value In=""A"" Out=""1"" />
              <Value In=""B"" Out=""2"" />
              <Value In=""H"" Out=""8"" />
              <Value In=""I"" Out=""9"" />
              <Value In=""P"" Out=""10"" />
              <Value In=""W"" Out=""12"" />
              <Value In=""M"" Out=""14"" />
              <Value In=""N/A"" Out=""0"" />              
              <Value In="""" Out=""0"" />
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
            <Source Column=""7"" Type=""String""></Source>
            <Value In=""EE"" Out=""-2"" />
            <Value In=""PK"" Out=""-1"" />
            <Value In=""K"" Out=""0"" />
            <Value In=""KA"" Out=""0"" />
            <Value In=""KP"" Out=""0"" />
            <Value In=""KG"" Out=""0"" />
            <Value In=""KN"" Out=""0"" />
            <Value In=""1"" Out=""1"" />
            <Value In=""2"" Out=""2"" />
            <Value In=""3"" Out=""3"" />
            <Value In=""4"" Out=""4"" />
            <Value In=""5"" Out=""5"" />
            <Value In=""6"" Out=""6"" />
            <Value In=""7"" Out=""7"" />
            <Value In=""8"" Out=""8"" />
            <Value In=""9"" Out=""9"" />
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
          <Source Column=""9"" Type=""String""></Source>
        </Campus>
      </Property>
      <Property Name=""AdvisorId"">
        <Lookup Type=""StaffMember"" UniqueColumns=""10""></Lookup>
      </Property>
      <Property Name=""ProgramStatus"">
        <Property Name=""SpecialEducation"">
          <Enum Type=""dormevik.model.SpecialEducationStatus"">
            <Translate Type=""Int32"">
              <Source Column=""11"" Type=""String""></Source>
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
              <Source Column=""12"" Type=""String""></Source>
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
              <Source Column=""13"" Type=""String""></Source>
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
              <Source Column=""14"" Type=""String""></Source>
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
              <Source Column=""16"" Type=""String""></Source>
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
              <Source Column=""18"" Type=""String""></Source>
              <Value In=""0"" Out=""0"" />
              <Value In=""Y"" Out=""1"" />
              <Value In=""YU"" Out=""1"" />
              <Value In=""YN"" Out=""1"" />
              <Value In=""YD"" Out=""1"" />
              <Value In=""YW"" Out=""1"" />
              <Value In=""Y1"" Out=""1"" />
              <Value In=""Y2"" Out=""1"" />
              <Value In=""YE"" Out=""1"" />
              <Value In=""YH"" Out=""1"" />
              <Value In=""YZ"" Out=""1"" />
              <Value In=""YQ"" Out=""1"" />
              <Value In=""1"" Out=""2"" />
              <Value In=""2"" Out=""3"" />
              <Value In=""3"" Out=""4"" />
              <Value In=""4"" Out=""5"" />
              <Value In=""D"" Out=""0"" />
              <Value In=""F"" Out=""0"" />
              <Value In=""IA"" Out=""1"" />
              <Value In=""IL"" Out=""1"" />
              <Value In=""IC"" Out=""1"" />
              <Value In=""IQ"" Out=""1"" />
              <Value In=""IS"" Out=""1"" />
              <Value In=""IM"" Out=""1"" />
              <Value In=""NH"" Out=""0"" />
              <Value In=""NM"" Out=""0"" />
              <Value In=""Q"" Out=""0"" />
              <Value In=""W"" Out=""1"" />              
              <Value In=""YR"" Out=""1"" />
              <Value In="" "" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""Section504"">
          <Enum Type=""dormevik.model.Section504Status"">
            <Translate Type=""Int32"">
              <Source Column=""19"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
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
              <Value In=""09"" Out=""9"" />              
              <Value In=""98"" Out=""98"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""MigrantStatus""> 
         <Enum Type=""dormevik.model.MigrantStatus"">
             <Translate Type=""Int32"">
              <Source Column=""21"" Type=""String""></Source>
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
      </Property>
    </Student>
  </MSSQLDataSource>
  <MSSQLDataSource QueryString=""SELECT * FROM EVROTRA_COURSES;"">
    <Course UniqueCompare=""{0}_{1}_{2}"" UniqueColumns=""2,5,7"" Master=""1""  SkipDuplicate=""True"">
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
              <Source Column=""6"" Type=""String""></Source>
              <Value In=""FY"" Out=""0"" />
              <Value In=""S1"" Out=""4"" />
              <Value In=""S2"" Out=""5"" />
              <Value In=""S3"" Out=""12"" />
              <Value In=""FYT"" Out=""0"" />
              <Value In=""Q1"" Out=""18"" />
              <Value In=""Q2"" Out=""19"" />
              <Value In=""Q3"" Out=""20"" />
              <Value In=""Q4"" Out=""21"" />
              <Value In=""Q12"" Out=""4"" />
              <Value In=""Q34"" Out=""5"" />
              <Value In=""Q12"" Out=""1"" />
              <Value In=""Q34"" Out=""1"" />
              <Value In=""1"" Out=""4"" />
              <Value In=""2"" Out=""5"" />
              <Value In="""" Out=""0"" />
            </Translate>
        </Enum>
      </Property>
      <Property Name=""Campus"">
        <Campus>
          <Source Column=""5"" Type=""String""></Source>
        </Campus>
      </Property>
      <Property Name=""SchoolYearId"">
        <Source Column=""7"" Type=""Int32""></Source>
      </Property>
    </Course>
    <Section UniqueCompare=""{0}_{1}_{2}_{3}"" UniqueColumns=""2,3,5,7"" Master=""2"" SkipDuplicate=""True"">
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
	    <Source Column=""4"" Type=""String""></Source>
      </Property>
      <Property Name=""PeriodEnd"">
	    <Source Column=""4"" Type=""String""></Source>
      </Property>
    </Section>
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" UniqueColumns=""2,3,5,7,&quot;1&quot;"" If=""V:6:FY,V:6:S1,V:6:FYT,V:6:Q1,V:6:1,V:6:Q12"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" UniqueColumns=""2,3,5,7,&quot;2&quot;"" If=""V:6:FY,V:6:S2,V:6:FYT,V:6:Q2,V:6:2,V:6:Q12"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" UniqueColumns=""2,3,5,7,&quot;3&quot;"" If=""V:6:FYT,V:6:Q3,V:6:S3,V:6:Q34"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" UniqueColumns=""2,3,5,7,&quot;4&quot;"" If=""V:6:FYT,V:6:Q4,V:6:Q34"">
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
  </MSSQLDataSource>
  <MSSQLDataSource QueryString=""SELECT * FROM EVROTRA_ROSTER;"">
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" UniqueColumns=""0,1,2,4,5,&quot;1&quot;"" If=""V:3:FY,V:3:S1,V:3:FYT,V:3:Q1,V:3:1,V:3:Q12"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;1&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" UniqueColumns=""0,1,2,4,5,&quot;2&quot;"" If=""V:3:FY,V:3:S2,V:3:FYT,V:3:Q2,V:3:2,V:3:Q12"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;2&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" UniqueColumns=""0,1,2,4,5,&quot;3&quot;"" If=""V:3:FYT,V:3:Q3,V:3:S3,V:3:Q34"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;3&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" UniqueColumns=""0,1,2,4,5,&quot;4&quot;"" If=""V:3:FYT,V:3:Q4,V:3:Q34"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;4&quot;""></Lookup>
      </Property>
    </RosterEntry>
  </MSSQLDataSource>
</SchemaDataImporter>";
    }
}
