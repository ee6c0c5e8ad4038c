/*
 * Imports a roster from CSV files by passing an embedded schema to SchemaDataImporter. Prepare
 * overrides the current organization and loads a config XML whose root supplies the Verbose flag
 * and the Folder path. Execute copies the embedded schema, stamps the current Verbose value onto
 * it, prefixes each FileDataSource FilePath with that folder, and runs the schema importer.
 * Prepare, Save and Execute record their exceptions in a field exposed through LastError. Prepare
 * has to succeed before Save or Execute, because both read the loaded config, and CleanUp drops
 * that config and its path.
 */
using System;
using System.Xml;
using DormeVik.Model;
using DormeVik.Roster.Import;
using DormeVik.Utility;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;

namespace DormeVik.Connectors
{
    /// <summary>
    /// Reports a scheduled, organization-wide full compare with no change sets. StartListening and
    /// StopListening always return false, Create always returns true and GetConfigurationControl
    /// returns null, so Prepare and Execute are the working path.
    /// </summary>
    public class CarterPertainRosterImporter : IDataImporter, IDisposable
    {
        /// <summary>
        /// Returns true once the config file has loaded. On any exception it reports the exception,
        /// keeps it for LastError, clears m_config and returns false, so later Verbose reads fall
        /// back to m_verbose.
        /// </summary>
        public bool Prepare(string configFile)
        {
            try
            {
                // The organization is overridden before the config load, so the override stays in
                // effect even when loading the file throws below.
                Organization o = new Organization("11111111-1111-1111-1111-111111111111");
                Organization.OverrideCurrentOrganization(o);

                // The path is kept so Save can write the config back to the same file.
                cFile = configFile;
                m_config = new XmlDocument();
                m_config.Load(configFile);

                // Any value other than the exact string False turns verbose on, and so does a
                // missing attribute; for example Verbose="false" in lowercase gives true here.
                m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
            }
            catch (Exception e)
            {
                // Reported to ExceptionManager first, then also kept for LastError.
                ExceptionManager.ReportException(e);
                m_last = e;
                m_config = null;
                return false;
            }

            return true;
        }

        public bool StartListening()
        {
            return false;
        }

        public bool StopListening()
        {
            return false;
        }

        /// <summary>
        /// Clears the config and its path. After this, Verbose answers from m_verbose, and a Save
        /// throws inside its try and returns false with the exception in LastError.
        /// </summary>
        public bool CleanUp()
        {
            m_config = null;
            cFile = string.Empty;
            return true;
        }

        /// <summary>
        /// Accepts any path and id and writes nothing; the config is only read later by Prepare.
        /// </summary>
        public bool Create(string configFile, int importerId)
        {
            return true;
        }

        /// <summary>
        /// Writes the in-memory config, including any Verbose change made through the setter, back
        /// to the file given to Prepare. Failures are recorded for LastError but are not passed to
        /// ExceptionManager as they are in Prepare and Execute.
        /// </summary>
        public bool Save()
        {
            try
            {
                m_config.Save(cFile);
                return true;
            }
            catch (Exception e)
            {
                m_last = e;
                return false;
            }
        }

        public RosterImporterConfigControl GetConfigurationControl()
        {
            return null;
        }

        /// <summary>
        /// Holds the latest exception from Prepare, Save or Execute, or the schema importer's
        /// LastError when its Execute returns false. A later successful call does not clear it.
        /// </summary>
        public Exception LastError { get { return m_last; } }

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
        /// Matches the AllowFullCompare attribute on the embedded schema root.
        /// </summary>
        public bool AllowFullCompare
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Matches the AllowChangeSet attribute on the embedded schema root.
        /// </summary>
        public bool AllowChangeSet
        {
            get
            {
                return false;
            }
        }

        public string ImporterName { get { return "Carter Pertain Importer"; } }
        public string ConfiguredName { get { return "CarterPertain"; } }
        /// <summary>
        /// Matches the ImporterId attribute on the embedded schema root.
        /// </summary>
        public int ImporterId { get { return 1014; } }

        /// <summary>
        /// While a config is loaded, the attribute is read live and only the exact string True
        /// counts; without a config the cached m_verbose answers.
        /// </summary>
        public bool Verbose { get {
            if(m_config != null) {
                if (m_config.DocumentElement.GetAttribute("Verbose") == "True") return true;
                else return false;
            }
            else {
                return m_verbose;
            }
        } set {
            // The cache is always updated, and the attribute only while a config is loaded.
            // bool.ToString writes True or False, which both the getter and Prepare read back as
            // intended.
            m_verbose = value;
            if (m_config != null) m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
        }  }
        bool m_verbose;

        /// <summary>
        /// Returns true only when the schema importer's Execute does. Every failure path records
        /// LastError and returns false rather than throwing.
        /// </summary>
        public bool Execute(ImportType importType)
        {
            try
            {
                bool save = true;
                XmlDocument doc = new XmlDocument();
                // A fresh copy of the embedded schema is parsed on each run, so the path prefixing
                // below never stacks up across calls.
                doc.LoadXml(xml);
                // Replaces the schema's own Verbose attribute with the current setting, so the
                // schema importer follows the config or setter rather than the embedded value.
                doc.DocumentElement.SetAttribute("Verbose", Verbose.ToString());

                XmlNodeList list = doc.DocumentElement.SelectNodes("FileDataSource");
                foreach (XmlElement source in list)
                {
                    // Joins the configured Folder and the bare file name with a backslash; for
                    // example a Folder of D:\Import with AWARESTU.CSV gives
                    // D:\Import\AWARESTU.CSV. If m_config is null this throws, and the catch below
                    // returns false.
                    source.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + "\\" + source.GetAttribute("FilePath"));
                }

                // The using block disposes the schema importer on both the success path and the
                // early return.
                using (SchemaDataImporter sdi = new SchemaDataImporter(null, true, true))
                {
                    sdi.Prepare(doc);
                    save = sdi.Execute(importType);
                    // On failure the schema importer's own error becomes LastError, and the method
                    // returns before CleanUp.
                    if (save == false)
                    {
                        m_last = sdi.LastError;
                        return false;
                    }
                    sdi.CleanUp();
                }

                // Only reached when save is true, so this returns true.
                return save;
            }
            catch (Exception e)
            {
                // Catches XML parse errors, a missing config and anything the schema importer
                // throws.
                ExceptionManager.ReportException(e);
                m_last = e;
                return false;
            }
        }

        /// <summary>
        /// Returns a separate parse of the embedded schema, without the folder prefix or Verbose
        /// stamp that Execute applies.
        /// </summary>
        public XmlDocument GetSchemaXmlDocument()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        /// <summary>
        /// Holds nothing to release, because the schema importer created in Execute is disposed
        /// there.
        /// </summary>
        public void Dispose()
        {
        }

        #region Private Members
        /// <summary>
        /// Null until Prepare succeeds, and again after CleanUp or a failed Prepare. Verbose, Save
        /// and Execute read it.
        /// </summary>
        XmlDocument m_config = null;
        string cFile = string.Empty;
        /// <summary>
        /// Written on failures and never reset.
        /// </summary>
        Exception m_last = null;
		/// <summary>
		/// Four CSV sources mapped by column index: staff, students, courses with their sections
		/// and terms, and roster rows. UniqueCompare placeholders take the UniqueColumns in order,
		/// so for example the Course key comes from columns 2, 6 and 7. Translate blocks map raw
		/// codes to enum integers, such as grade KG to 0 and 03 to 3. Section and Term link to the
		/// Course and Section of the same row through Master Position. The three Term blocks and
		/// the three RosterEntry blocks each end their key with a quoted term number, 1, 2 or 3,
		/// and each carries an If on one column.
		/// </summary>
		string xml = @"<SchemaDataImporter ImporterName=""Carter Pertain Data Importer"" ConfiguredName=""Carter Pertain Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1014"" Verbose=""True"">
  <FileDataSource FilePath=""AWARETEA.CSV"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  <FileDataSource FilePath=""AWARESTU.CSV"" FieldCount=""22"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  <FileDataSource FilePath=""AWARECRS.CSV"" FieldCount=""9"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" If=""V:4:F,V:4:T1,V:4:S1"" UniqueColumns=""2,3,6,7,&quot;1&quot;"">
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" If=""V:4:F,V:4:T2,V:4:S2"" UniqueColumns=""2,3,6,7,&quot;2&quot;"">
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
    <Term UniqueCompare=""{0}{1}{2}{3}{4}"" If=""V:4:F,V:4:T3"" UniqueColumns=""2,3,6,7,&quot;3&quot;"">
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
  </FileDataSource>
  <FileDataSource FilePath=""AWARESCD.CSV"" FieldCount=""6"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
    <RosterEntry UniqueCompare=""{0}{1}{2}{3}{4}{5}"" If=""V:3:F,V:3:T1,V:3:S1"" UniqueColumns=""0,1,2,4,5,&quot;1&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;1&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}{1}{2}{3}{4}{5}"" If=""V:3:F,V:3:T2,V:3:S2"" UniqueColumns=""0,1,2,4,5,&quot;2&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;2&quot;""></Lookup>
      </Property>
    </RosterEntry>
    <RosterEntry UniqueCompare=""{0}{1}{2}{3}{4}{5}"" If=""V:3:F,V:3:T3"" UniqueColumns=""0,1,2,4,5,&quot;3&quot;"">
      <Property Name=""StudentId"">
        <Lookup Type=""Student"" UniqueColumns=""0""></Lookup>
      </Property>
      <Property Name=""TermId"">
        <Lookup Type=""Term"" UniqueColumns=""1,2,4,5,&quot;3&quot;""></Lookup>
      </Property>
    </RosterEntry>
  </FileDataSource>
</SchemaDataImporter>";
		#endregion
	}
}
