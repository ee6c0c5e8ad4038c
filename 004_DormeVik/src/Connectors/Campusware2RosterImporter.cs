/*
 * Runs a scheduled roster import from four delimited text files by handing an embedded XML import
 * schema to SchemaDataImporter. Prepare loads an XML configuration file whose root element
 * supplies a Folder attribute and a Verbose flag. Execute then parses the embedded schema, writes
 * the current Verbose value into it, and prefixes each file path with the configured folder before
 * running the import. Prepare must succeed before Execute or Save, because both read the loaded
 * configuration, and CleanUp drops it again. Failures are caught rather than thrown: methods
 * return false and keep the exception for LastError.
 */
using System;

using DormeVik.Connectors;
using DormeVik.Model;
using DormeVik.Roster.Import;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;
using System.Xml;
using System.Linq;

namespace DormeVik.Connectors
{
    /// <summary>
    /// Implements IDataImporter with a fixed identity (id 1021, scheduled trigger, organization
    /// sync, full compare only) and carries its whole field mapping as an inline schema string
    /// instead of reading one from disk.
    /// </summary>
    public class Campusware2RosterImporter : IDataImporter, IDisposable
    {
        /// <summary>
        /// Loads the configuration file and sets the ambient organization; returns false and
        /// records the exception if anything throws.
        /// </summary>
        public bool Prepare( string configFile )
        {
            try
            {
                Organization org = new Organization("11111111-1111-1111-1111-111111111111");

                // Runs before the file is read, so the organization override stays in effect even
                // when loading the configuration then fails.
                Organization.OverrideCurrentOrganization(org);

                cFile = configFile;
                m_config = new XmlDocument();
                m_config.Load(configFile);
                // A missing Verbose attribute reads as an empty string, which is not "False", so
                // m_verbose becomes true; only the exact text "False" turns it off.
                m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
            }
            catch(Exception  exc)
            {
                ExceptionManager.ReportException(exc);
                m_last = exc;
                // Clearing the document means a failed Prepare leaves Execute and Save without a
                // configuration, so both will catch an exception and return false.
                m_config = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Always returns false; the importer reports TriggerType.Scheduled and opens no listener.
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
        /// After this, Save has no document to write and Verbose falls back to m_verbose until
        /// Prepare runs again.
        /// </summary>
        public bool CleanUp()
        {
            m_config = null;
            cFile = string.Empty;
            return true;
        }

        /// <summary>
        /// Ignores both arguments and reports success without writing any file.
        /// </summary>
        public bool Create( string configFile, int importerId )
        {
            return true;
        }

        /// <summary>
        /// Writes the in-memory configuration, including any Verbose change made through the
        /// setter, back to the path given to Prepare. Unlike Prepare and Execute, a failure here is
        /// stored in LastError but not passed to ExceptionManager.
        /// </summary>
        public bool Save()
        {
            try
            {
                m_config.Save(cFile);
            }
            catch(Exception exc)
            {
                m_last = exc;
                return false;
            }
            return true;
        }

        public RosterImporterConfigControl GetConfigurationControl()
        {
            return null;
        }

        /// <summary>
        /// No method resets this, so after a later success it still returns the most recent
        /// exception recorded.
        /// </summary>
        public Exception LastError
        {
            get
            {
                return m_last;
            }
        }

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
                return "Campusware2 Importer";
            }
        }

        public string ConfiguredName
        {
            get
            {
                return "Campusware2";
            }
        }

        /// <summary>
        /// Matches the ImporterId attribute written into the embedded schema's root element.
        /// </summary>
        public int ImporterId
        {
            get
            {
                return 1021;
            }
        }

		/// <summary>
		/// While a configuration is loaded this reads the root attribute directly, and only the
		/// exact text "True" counts, so a missing attribute reads false here even though Prepare
		/// stored true in m_verbose. The stored field is used only when no configuration is loaded.
		/// </summary>
		public bool Verbose
		{
			get
			{
				if( m_config != null )
				{
					if( m_config.DocumentElement.GetAttribute("Verbose") == "True" )
						return true;
					else
						return false;
				}
				else
					return m_verbose;
			}
			set
			{
				// The field is always updated so the value survives CleanUp; the attribute is
				// written only when a document exists, using bool.ToString, which yields "True" or
				// "False" and matches the getter's comparison.
				this.m_verbose = value;
				if( m_config != null )
					m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
			}
		}
        /// <summary>
        /// Builds a fresh copy of the embedded schema on every call, so the folder prefixes added
        /// below never accumulate across runs.
        /// </summary>
        public bool Execute(ImportType importType)
        {
            try
            {
                bool result = true;
                XmlDocument schema = new XmlDocument();
                schema.LoadXml(this.xml);
                // Overrides the Verbose="True" written in the schema text with the importer's
                // current setting; the other root attributes are left as written.
                schema.DocumentElement.SetAttribute("Verbose", Verbose.ToString());
                // SelectNodes with a bare name matches only direct children of the root, which
                // here are the four FileDataSource elements.
                foreach (XmlElement fileDataSource in schema.DocumentElement.SelectNodes("FileDataSource"))
                {
                    // Joins the configured folder and the schema's file name with a backslash; for
                    // example Folder "Exports" and FilePath "Teacher.txt" give
                    // "Exports\Teacher.txt". If Prepare did not succeed, m_config is null, this
                    // throws, and the catch below returns false.
                    fileDataSource.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + @"\" + fileDataSource.GetAttribute("FilePath"));
                }
                using (SchemaDataImporter importer = new SchemaDataImporter(null, true, true))
                {
                    importer.Prepare(schema);
                    result = importer.Execute(importType);
                    // On failure the importer's own error is kept instead of an exception, and
                    // CleanUp is skipped; the using block still disposes the importer.
                    if (!result)
                    {
                        m_last = importer.LastError;
                        return false;
                    }
                    importer.CleanUp();
                }
                // Reaching this line means the import succeeded, so the value returned is always
                // true.
                return result;
            }
            catch (Exception ex)
            {
                ExceptionManager.ReportException(ex);
                m_last = ex;
                return false;
            }
        }
		
        /// <summary>
        /// Configuration document; null until Prepare succeeds and again after CleanUp or a failed
        /// Prepare.
        /// </summary>
        private XmlDocument m_config=null;
        /// <summary>
        /// Path handed to Prepare, reused by Save as the write target.
        /// </summary>
        private string cFile = string.Empty;
		/// <summary>
		/// Verbose value used while no configuration is loaded; set by Prepare and by the Verbose
		/// setter.
		/// </summary>
		private bool m_verbose=false;

        private Exception m_last=null;
		
        /// <summary>
        /// Returns a freshly parsed copy of the embedded schema as written, without the folder
        /// prefixes or Verbose override that Execute applies.
        /// </summary>
        public System.Xml.XmlDocument GetSchemaXmlDocument()
        {
            XmlDocument schema = new XmlDocument();
            schema.LoadXml(this.xml);
            return schema;
        }


        /// <summary>
        /// Each FileDataSource names a file, its field count, quote character and date format, and
        /// maps zero-based columns to model properties. Teacher.txt fills StaffMember keyed on
        /// column 0; Students.txt fills Student, with Translate tables turning codes into enum
        /// integers (for example "05" and "5" both become grade 5, and anything unlisted falls to
        /// the Default of 0). Courses.txt yields a Course, a Section and a Term from each row;
        /// Master numbers let later elements point back through Master Position. Term's key uses
        /// Courses.txt columns 2,3,6,7,4, and Roster.txt's Term lookup uses its columns 1,2,4,5,3,
        /// five columns each in that order.
        /// </summary>
        private string xml = @"<SchemaDataImporter ImporterName=""Campusware Data Importer"" ConfiguredName=""Campusware Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1021"" Verbose=""True"">
  <FileDataSource FilePath=""Teacher.txt"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  <FileDataSource FilePath=""Students.txt"" FieldCount=""22"" Quote=""&quot;"" DateFormat=""M/d/yyyy"">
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
              <Source Column=""12"" Type=""String""></Source>
              <Value In=""Y"" Out=""1"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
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
              <Value In=""Y"" Out=""1"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""0"" Out=""0"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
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
              <Value In=""Y"" Out=""1"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""0"" Out=""0"" />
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
              <Value In=""1"" Out=""1"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""0"" Out=""0"" />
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
  <FileDataSource FilePath=""Courses.txt"" FieldCount=""9"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  <FileDataSource FilePath=""Roster.txt"" FieldCount=""6"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
            


        #region IDisposable Members

        /// <summary>
        /// Holds nothing to release; the SchemaDataImporter created in Execute is disposed by its
        /// own using block.
        /// </summary>
        public void Dispose()
        {
            
        }

        #endregion
    }
}
