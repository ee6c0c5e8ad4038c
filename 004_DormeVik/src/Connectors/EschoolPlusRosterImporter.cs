/*
 * Connects a SQL Server roster source to the generic schema-driven importer. The class holds a
 * small config XML file and builds the real import schema from an embedded XML template. It hands
 * that schema to an ISchemaDataImporter to run. Prepare must come first, because it loads the
 * config file into m_config, which Verbose, Save and Execute all read. Execute copies the
 * template, stamps Verbose, copies the config's ConnectionString onto each MSSQLDataSource and
 * splices in any Override elements; it then calls Prepare, Execute and, on success, CleanUp on the
 * inner importer. Failures are caught and kept in m_last for LastError instead of being thrown.
 */
using DormeVik.Model;
using DormeVik.Roster.Import;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;
using System;
using System.Xml;

namespace DormeVik.Connectors
{
    /// <summary>
    /// Implements three contracts: the importer lifecycle (Prepare, Execute, CleanUp, Save),
    /// disposal, which is passed on to the inner importer, and ISchemaHolder through
    /// GetSchemaXmlDocument. Listening is not supported and the trigger is Scheduled, so callers
    /// drive each run. Only full compares are allowed, not change sets.
    /// </summary>
    public class EschoolPlusRosterImporter : IDataImporter, IDisposable, ISchemaHolder
    {

        /// <summary>
        /// Config document loaded by Prepare. It is null before Prepare, after a failed Prepare and
        /// after CleanUp; Execute, Save and the Verbose getter all branch on it or dereference it.
        /// </summary>
        private XmlDocument m_config = null;
        /// <summary>
        /// Path given to Prepare. Save writes m_config back to this path, and CleanUp resets it to
        /// empty.
        /// </summary>
        private string cFile = string.Empty;
        /// <summary>
        /// Most recent failure, exposed through LastError. Prepare, Save and Execute set it when
        /// they fail, and nothing clears it on a later success, so it can describe an earlier run.
        /// </summary>
        private Exception m_last = null;
        /// <summary>
        /// Inner importer that does the querying and mapping. It is fixed at construction and
        /// reused by every Execute call.
        /// </summary>
        private readonly ISchemaDataImporter _schemaDataImporter;

        /// <summary>
        /// Verbose value used while no config is loaded; the getter returns it only when m_config
        /// is null.
        /// </summary>
        private bool m_verbose;

        /// <summary>
        /// Takes an optional inner importer so another ISchemaDataImporter can be supplied in its
        /// place; passing null or nothing builds the default SchemaDataImporter.
        /// </summary>
        public EschoolPlusRosterImporter(ISchemaDataImporter schemaDataImporter = null)
        {
            _schemaDataImporter = schemaDataImporter ?? new SchemaDataImporter(null, true, true);
        }

        /// <summary>
        /// Returns true when the config file loads and parses. On any exception it reports the
        /// error, stores it in m_last, clears m_config and returns false.
        /// </summary>
        public bool Prepare(string configFile)
        {
            try
            {
                // Passes an Organization built from a fixed id string to
                // OverrideCurrentOrganization. This runs before the file is loaded, so it happens
                // even when loading then fails.
                Organization org = new Organization("11111111-1111-1111-1111-111111111111");
                Organization.OverrideCurrentOrganization(org);
                // cFile is assigned before Load, so after a failed Prepare it still names the file
                // that failed.
                cFile = configFile;
                m_config = new XmlDocument();
                m_config.Load(configFile);
                // A missing Verbose attribute gives an empty string, which is not "False", so
                // m_verbose becomes true. Only the exact, case-sensitive text False turns it off;
                // "false" still yields true.
                m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
            }
            catch (Exception ex)
            {
                // Reported through ExceptionManager and also kept for LastError. m_config is
                // cleared so later calls see the not-prepared state.
                ExceptionManager.ReportException(ex);
                m_last = ex;
                m_config = null;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Both listening methods only return false, in line with TriggerType.Scheduled.
        /// </summary>
        public bool StartListening() { return false; }
        public bool StopListening() { return false; }
        /// <summary>
        /// Drops the config and its path but leaves m_last, m_verbose and the inner importer as
        /// they are. Prepare must run again before Execute or Save can succeed.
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
        /// Writes the in-memory config back to the file Prepare loaded, including any Verbose value
        /// set through the property. Unlike Prepare and Execute, a failure here is only stored in
        /// m_last and is not reported through ExceptionManager.
        /// </summary>
        public bool Save()
        {
            // With no config loaded, the dereference throws and the catch turns it into a false
            // return.
            try { m_config.Save(cFile); }
            catch (Exception ex) { m_last = ex; return false; }
            return true;
        }
        /// <summary>
        /// No configuration control is supplied; callers get null.
        /// </summary>
        public RosterImporterConfigControl GetConfigurationControl() { return null; }
        public Exception LastError { get { return m_last; } }
        /// <summary>
        /// Fixed capabilities: scheduled runs, organization-level sync, and full compares without
        /// change sets.
        /// </summary>
        public TriggerType TriggerType { get { return TriggerType.Scheduled; } }
        public SyncMode SynchronizationMode { get { return SyncMode.Organization; } }
        public bool AllowFullCompare { get { return true; } }
        public bool AllowChangeSet { get { return false; } }
        /// <summary>
        /// These fixed names differ from the ImporterName and ConfiguredName attributes written on
        /// the embedded schema's root, which both read "Eschool Plus Data Importer".
        /// </summary>
        public string ImporterName { get { return "Eschool Plus Importer"; } }
        public string ConfiguredName { get { return "EschoolPlus"; } }

        /// <summary>
        /// Matches the ImporterId attribute on the root of the embedded schema.
        /// </summary>
        public int ImporterId { get { return 1333; } }
        /// <summary>
        /// Reads and writes the Verbose flag on the loaded config's root when a config is loaded,
        /// and falls back to m_verbose otherwise.
        /// </summary>
        public bool Verbose
        {
            get
            {
                if (m_config != null)
                {
                    // Only the exact text True counts here. A config with no Verbose attribute
                    // therefore reads as false through this getter, even though Prepare set
                    // m_verbose to true for the same file.
                    if (m_config.DocumentElement.GetAttribute("Verbose") == "True")
                        return true;
                    else return false;
                }
                else return m_verbose;
            }
            // Always updates m_verbose. When a config is loaded, it also writes True or False onto
            // the config's root, so a later Save keeps the value.
            set
            {
                m_verbose = value;
                if (m_config != null)
                    m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
            }
        }

        /// <summary>
        /// Builds a fresh schema from the template on every call, so connection strings and
        /// overrides from earlier runs never pile up. Returns false, with the cause in LastError,
        /// when anything throws or the inner importer reports failure. Prepare must have succeeded
        /// first; otherwise the m_config access throws and ends up in the catch.
        /// </summary>
        public bool Execute(ImportType importType)
        {
            try
            {
                bool returnValue = true;

                XmlDocument nDoc = new XmlDocument();
                // Parses the template string into a new document each time. Only nDoc is changed;
                // the xml field stays as declared.
                nDoc.LoadXml(xml);
                // Overwrites the template's own Verbose="True" with the effective Verbose value,
                // so the config decides verbosity for the run.
                nDoc.DocumentElement.SetAttribute("Verbose", Verbose.ToString());

                // The path has no slash, so only direct children of the root match. The template
                // has four such data sources, and all of them get the same connection string, so
                // every query runs against one database. If the config has no ConnectionString
                // attribute, an empty string is written.
                foreach (XmlElement ele in nDoc.DocumentElement.SelectNodes("MSSQLDataSource"))
                {
                    ele.SetAttribute("ConnectionString", m_config.DocumentElement.GetAttribute("ConnectionString"));
                }

                // Set Overrides, if any
                foreach (XmlElement orx in m_config.DocumentElement.SelectNodes("Override"))
                {
                    // Path is an XPath evaluated with the template's root as context; for example,
                    // MSSQLDataSource[2]/Student reaches the student mapping. Overrides run after
                    // the connection strings are copied, so a replaced MSSQLDataSource carries
                    // only the attributes its override supplies. A path that matches nothing
                    // leaves orign null, the next line throws, and the whole Execute returns
                    // false.
                    XmlElement orign = (XmlElement)nDoc.DocumentElement.SelectSingleNode(orx.GetAttribute("Path"));
                    // Only the override's first child node is used as the replacement. It must be
                    // an element, because a leading comment node would fail this cast.
                    XmlElement over = (XmlElement)orx.ChildNodes[0];
                    // ImportNode deep-copies the node into nDoc. ReplaceChild rejects a node owned
                    // by another document, so without this step the config's node could not be
                    // inserted.
                    over = (XmlElement)orign.OwnerDocument.ImportNode(over, true);
                    // Replacing through the parent swaps the whole matched element, attributes and
                    // children included.
                    orign.ParentNode.ReplaceChild(over, orign);
                }

                // The inner importer is reused across runs, so each Execute prepares it again with
                // the newly built document before executing.
                _schemaDataImporter.Prepare(nDoc);
                returnValue = _schemaDataImporter.Execute(importType);

                // On an inner failure, the inner importer's LastError is copied out and CleanUp is
                // not called on it. CleanUp runs only after a successful import.
                if (!returnValue)
                {
                    m_last = _schemaDataImporter.LastError;
                    return false;
                }

                _schemaDataImporter.CleanUp();
                return returnValue;
            }
            catch (Exception ex)
            {
                // Exceptions from parsing, XPath, overrides or the inner importer are reported and
                // kept in m_last. The inner importer's own LastError is not read on this path.
                ExceptionManager.ReportException(ex);
                m_last = ex;
                return false;
            }
        }

        /// <summary>
        /// Returns a freshly parsed copy of the template with no connection string, Verbose change
        /// or overrides, so callers can modify it without affecting Execute.
        /// </summary>
        public XmlDocument GetSchemaXmlDocument()
        {
            var nDoc = new XmlDocument();
            nDoc.LoadXml(xml);
            return nDoc;
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes only the inner importer, because the config document needs no disposal. A
        /// supplied importer is disposed as well, so its owner should not keep using it afterwards.
        /// </summary>
        public void Dispose()
        {
            _schemaDataImporter?.Dispose();
        }

        #endregion

        /// <summary>
        /// Template schema with four data sources, each holding a query and the records built from
        /// its rows. Source Column values are zero-based positions in the query result: in the
        /// first query, STAFF_ID, FIRST_NAME and LAST_NAME feed columns 0, 1 and 2. Translate
        /// blocks list Value In/Out pairs plus an Int32 Default; for example, GradeLevel sends both
        /// KG and KN to 0 and lists 99 as its Default. In the course query, Terms 1 to 6 are gated
        /// on columns 10 to 15 (C1 to C6). Each Term and RosterEntry key ends in a quoted literal
        /// term number.
        /// </summary>
        private string xml = @"<SchemaDataImporter ImporterName=""Eschool Plus Data Importer"" ConfiguredName=""Eschool Plus Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1333"" Verbose=""True"">
  <MSSQLDataSource QueryString=""SELECT STAFF_ID ,FIRST_NAME, LAST_NAME FROM dbo.v_Edu_Teachers;"">
    <StaffMember UniqueCompare=""{0}"" UniqueColumns=""0"">
      <Property Name=""LocalStaffId"">
        <Source Column=""0"" Type=""String""></Source>
      </Property>
      <Property Name=""StateStaffId"">
        <Source Column=""0"" Type=""String""></Source>
      </Property>
      <Property Name=""LastName"">
        <FixCase>
          <Source Column=""2"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""FirstName"">
        <FixCase>
          <Source Column=""1"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""ImportLastName"">
        <FixCase>
          <Source Column=""2"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""ImportFirstName"">
        <FixCase>
          <Source Column=""1"" Type=""String""></Source>
        </FixCase>
      </Property>
    </StaffMember>
  </MSSQLDataSource>
  <MSSQLDataSource QueryString=""SELECT * FROM dbo.v_Edu_Students;"">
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
            <Value In=""KN"" Out=""0"" />
            <Value In=""01"" Out=""1"" />
            <Value In=""02"" Out=""2"" />
            <Value In=""03"" Out=""3"" />
            <Value In=""04"" Out=""4"" />
            <Value In=""05"" Out=""5"" />
            <Value In=""06"" Out=""6"" />
            <Value In=""07"" Out=""7"" />
            <Value In=""08"" Out=""8"" />
            <Value In=""09"" Out=""9"" />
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
            <Value In=""GR"" Out=""12"" />
            <Default Type=""Int32"">99</Default>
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
              <Source Column=""13"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""InstructionalSetting"">
          <Enum Type=""dormevik.model.InstructionalSetting"">
            <Translate Type=""Int32"">
              <Source Column=""22"" Type=""String""></Source>
              <Value In=""0"" Out=""0"" />
              <Value In=""00"" Out=""0"" />
              <Value In=""01"" Out=""1"" />
              <Value In=""02"" Out=""2"" />
              <Value In=""08"" Out=""8"" />
              <Value In=""30"" Out=""30"" />
              <Value In=""40"" Out=""40"" />
              <Value In=""41"" Out=""41"" />
              <Value In=""42"" Out=""42"" />
              <Value In=""43"" Out=""43"" />
              <Value In=""44"" Out=""44"" />
              <Value In=""45"" Out=""45"" />
              <Value In=""50"" Out=""50"" />
              <Value In=""60"" Out=""60"" />
              <Value In=""70"" Out=""70"" />
              <Value In=""71"" Out=""71"" />
              <Value In=""75"" Out=""75"" />
              <Value In=""80"" Out=""80"" />
              <Value In="""" Out=""-1"" />
              <Default Type=""Int32"">-1</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""GT"">
          <Enum Type=""dormevik.model.GTStatus"">
            <Translate Type=""Int32"">
              <Source Column=""14"" Type=""String""></Source>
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
              <Source Column=""15"" Type=""String""></Source>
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
              <Source Column=""16"" Type=""String""></Source>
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
              <Value In=""0"" Out=""0"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""F"" Out=""2"" />
              <Value In=""3"" Out=""3"" />
              <Value In=""S"" Out=""3"" />
              <Value In=""4"" Out=""4"" />
              <Value In=""5"" Out=""5"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""ESL"">
          <Enum Type=""dormevik.model.ESLStatus"">
            <Translate Type=""Int32"">
              <Source Column=""21"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""3"" Out=""1"" />
              <Value In=""2"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""EconomicDisadvantage"">
          <Enum Type=""dormevik.model.EconomicDisadvantageStatus"">
            <Translate Type=""Int32"">
              <Source Column=""23"" Type=""String""></Source>
              <Value In=""00"" Out=""0"" />
              <Value In=""01"" Out=""1"" />
              <Value In=""02"" Out=""2"" />
              <Value In=""99"" Out=""98"" />
              <Value In=""98"" Out=""98"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""F"" Out=""1"" />
              <Value In=""R"" Out=""2"" />
              <Value In=""O"" Out=""98"" />
              <Value In=""X"" Out=""98"" />
              <Value In=""3"" Out=""1"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""9"" Out=""2"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""RTIStatus"">
          <Enum Type=""dormevik.model.RTIStatus"">
            <Translate Type=""Int32"">
              <Source Column=""24"" Type=""String""></Source>
              <Value In=""TIER1"" Out=""1"" />
              <Value In=""TIER2"" Out=""2"" />
              <Value In=""TIER3"" Out=""3"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""MigrantStatus""> 
         <Enum Type=""dormevik.model.MigrantStatus"">
             <Translate Type=""Int32"">
              <Source Column=""25"" Type=""String""></Source>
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
              <Source Column=""26"" Type=""String""></Source>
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
          <Source Column=""4"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""LastName"">
        <FixCase>
          <Source Column=""3"" Type=""String""></Source>
        </FixCase>
      </Property>
      <Property Name=""Campus"">
        <Campus>
          <Source Column=""10"" Type=""String""></Source>
        </Campus>
      </Property>
      <Property Name=""Username"">
        <Source Column=""0"" Type=""String""></Source>
      </Property>
      <Property Name=""AdvisorId"">
        <Lookup Type=""StaffMember"" UniqueColumns=""11""></Lookup>
      </Property>
    </Student>
  </MSSQLDataSource>
  <MSSQLDataSource QueryString=""SELECT [PRIMARY_STAFF_ID] ,[SECTION_KEY] ,[Course_Title] ,[course_number] ,[section_number] ,[period_start] ,[period_end] ,[Room_Number] ,[school_number] ,[SCHOOL_YEAR] ,[C1] ,[C2] ,[C3] ,[C4] ,[C5] ,[C6]  FROM [dbo].[v_Edu_courses];"">
    <Course UniqueCompare=""{0}_{1}_{2}"" UniqueColumns=""3,8,9"" Master=""1""  SkipDuplicate=""True"">
      <Property Name=""CourseTitle"">
        <Source Column=""2"" Type=""String""></Source>
      </Property>
      <Property Name=""LocalCourseCode"">
        <Source Column=""3"" Type=""String""></Source>
      </Property>
      <Property Name=""StateCourseCode"">
        <Default Type=""String""></Default>
      </Property>
      <Property Name=""TermType"">
        <Enum Type=""dormevik.model.CourseType"">
	      <Default Type=""Int32"">0</Default>
	      <Default Type=""Int32"" If=""X:13"">4</Default>
          <Default Type=""Int32"" If=""X:10"">5</Default>
          <Default Type=""Int32"" If=""M:13,V:14:M5"">5</Default>
          <Default Type=""Int32"" If=""M:13,M:14,V:15:M6"">5</Default>
        </Enum>
      </Property>
      <Property Name=""Campus"">
        <Campus>
          <Source Column=""8"" Type=""String""></Source>
        </Campus>
      </Property>
      <Property Name=""SchoolYearId"">
        <Source Column=""9"" Type=""Int32""></Source>
      </Property>
    </Course>
    <Section UniqueCompare=""{0}_{1}_{2}_{3}"" UniqueColumns=""3,4,8,9"" Master=""2"" SkipDuplicate=""True"">
      <Property Name=""LocalCode"">
        <Source Column=""4"" Type=""String""></Source>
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
      <Property Name=""Room"">
        <Source Column=""7"" Type=""String""></Source>
      </Property>
      <Property Name=""PeriodStart"">
	    <Source Column=""5"" Type=""String""></Source>
      </Property>
      <Property Name=""PeriodEnd"">
	    <Source Column=""6"" Type=""String""></Source>
      </Property>
    </Section>
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" If=""X:10"" UniqueColumns=""3,4,8,9,&quot;1&quot;"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" If=""X:11"" UniqueColumns=""3,4,8,9,&quot;2&quot;"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" If=""X:12"" UniqueColumns=""3,4,8,9,&quot;3&quot;"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" If=""X:13"" UniqueColumns=""3,4,8,9,&quot;4&quot;"">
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
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" If=""X:14"" UniqueColumns=""3,4,8,9,&quot;5&quot;"">
      <Property Name=""TermNumber"">
        <Default Type=""Int32"">5</Default>
      </Property>
      <Property Name=""CourseId"">
        <Master Position=""1""/>
      </Property>
      <Property Name=""SectionId"">
        <Master Position=""2""/>
      </Property>
    </Term>
    <Term UniqueCompare=""{0}_{1}_{2}_{3}{4}"" If=""X:15"" UniqueColumns=""3,4,8,9,&quot;6&quot;"">
      <Property Name=""TermNumber"">
        <Default Type=""Int32"">6</Default>
      </Property>
      <Property Name=""CourseId"">
        <Master Position=""1""/>
      </Property>
      <Property Name=""SectionId"">
        <Master Position=""2""/>
      </Property>
    </Term>
  </MSSQLDataSource>
 <MSSQLDataSource QueryString=""EXECUTE edu_roster;"">
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" If=""X:6"" UniqueColumns=""0,2,3,5,4,&quot;1&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""2,3,5,4,&quot;1&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" If=""X:7"" UniqueColumns=""0,2,3,5,4,&quot;2&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""2,3,5,4,&quot;2&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" If=""X:8"" UniqueColumns=""0,2,3,5,4,&quot;3&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""2,3,5,4,&quot;3&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" If=""X:9"" UniqueColumns=""0,2,3,5,4,&quot;4&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""2,3,5,4,&quot;4&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" If=""X:10"" UniqueColumns=""0,2,3,5,4,&quot;5&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""2,3,5,4,&quot;5&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}_{1}_{2}_{3}_{4}{5}"" If=""X:11"" UniqueColumns=""0,2,3,5,4,&quot;6&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""2,3,5,4,&quot;6&quot;""></Lookup>
      </Property>
    </RosterEntry>    
  </MSSQLDataSource>
</SchemaDataImporter>";
    }
}
