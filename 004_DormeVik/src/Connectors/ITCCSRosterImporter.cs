/*
 * Wraps a generic schema-driven CSV importer so that it can run as a fixed roster connector.
 * Prepare loads a small XML config file and keeps it in a field. Execute builds a fresh copy of
 * the embedded schema each time, points every CSV path at the config's Folder attribute and copies
 * the current Verbose flag into it. It then hands the schema to SchemaDataImporter and stores any
 * error in the field that LastError returns. Most of the interface's other members return fixed
 * values, and Create, the listening methods and Dispose do nothing.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Xml;
using DormeVik.Roster.Import;
using DormeVik.Roster;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;

namespace DormeVik.Connectors
{
	/// <summary>
	/// Every failing operation leaves its exception in m_last instead of throwing, so callers check
	/// the bool result and then read LastError.
	/// </summary>
	public class ITCCSRosterImporter : IDataImporter, IDisposable
   {
      /// <summary>
      /// Holds the config loaded by Prepare, and is null before Prepare, after a failed Prepare and
      /// after CleanUp; Execute, Save and Verbose all depend on it.
      /// </summary>
      private XmlDocument  m_config = null;
      /// <summary>
      /// Path that Prepare loaded, kept so Save writes back to the same file.
      /// </summary>
      private string       cFile = string.Empty;
      /// <summary>
      /// Only the newest failure is kept; a later success does not clear it.
      /// </summary>
      private Exception    m_last = null;
      /// <summary>
      /// Fallback for the Verbose getter while no config is loaded; once a config is loaded, the
      /// getter reads the attribute instead.
      /// </summary>
      private bool         m_verbose = false;

      /// <summary>
      /// Embedded schema with four FileDataSource elements, one for each CSV file, whose Column and
      /// UniqueColumns values are zero-based field indexes. The FilePath values are bare file names
      /// that Execute prefixes with the configured folder. Its Verbose attribute is always
      /// overwritten before use. The Lookup elements in Roster.csv name the Student and Term types
      /// declared in earlier sources. Section and Term refer to Course and Section through Master
      /// Position, within the same file. Any change to a file's column layout must be made here.
      /// </summary>
      private readonly string xml = 
@"<SchemaDataImporter ImporterName=""iTCCS Data Importer"" ConfiguredName=""iTCCS Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1011"" Verbose=""True"">
  <FileDataSource FilePath=""Teachers.csv"" FieldCount=""4"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  <FileDataSource FilePath=""Students.csv"" FieldCount=""23"" Quote=""&quot;"" DateFormat=""yyyy-MM-dd"">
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
  <FileDataSource FilePath=""Courses and Sections.csv"" FieldCount=""9"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
              <Value In=""3"" Out=""0"" />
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
  <FileDataSource FilePath=""Roster.csv"" FieldCount=""6"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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

      /// <summary>
      /// Must succeed before Execute or Save can work, because both read m_config.
      /// </summary>
      public bool Prepare( string configFile )
      {
			try
			{
            // The organization override is applied before the config is loaded and is not undone
            // if loading fails, so it stays in effect even when Prepare returns false.
            Organization o = new Organization( "11111111-1111-1111-1111-111111111111" );
            Organization.OverrideCurrentOrganization( o );

            // The path is stored before Load, so after a failed load cFile still holds it while
            // m_config is reset to null.
            cFile    = configFile;
				m_config = new XmlDocument();
				m_config.Load( configFile );
            // An absent Verbose attribute gives an empty string, so any value other than the exact
            // text "False", including a missing one, turns verbose on here.
            m_verbose = m_config.DocumentElement.GetAttribute( "Verbose") != "False";
			}
			catch ( Exception ex )
			{
            // The failure is both reported and kept in m_last, and m_config is nulled so no
            // half-loaded document is left behind.
            ExceptionManager.ReportException( ex );
				m_last = ex;
				m_config = null;
				return false;
			}
         return true;
      }           

      /// <summary>
      /// Listening is not supported: the method does nothing and returns false, and StopListening
      /// behaves the same way.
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
      /// After this, Save and Execute both fail on the null config until Prepare is called again.
      /// </summary>
      public bool CleanUp()
      {
			m_config = null;
         cFile    = string.Empty;
         return true;
      }

      /// <summary>
      /// Both arguments are ignored and nothing is written; the method only returns true.
      /// </summary>
      public bool Create( string configFile, int importerId )
      {
         return true;
      }

      /// <summary>
      /// Writes the loaded config back to the path that Prepare stored, which keeps changes made
      /// through the Verbose setter. With no config loaded, the call throws inside the try, so the
      /// method returns false and LastError holds the exception. Unlike Prepare and Execute, it
      /// does not pass the exception to ExceptionManager.
      /// </summary>
      public bool Save()
      {
			try
			{
				m_config.Save( cFile );
				return true;
			}
			catch ( Exception ex )
			{
				m_last = ex;
			}
			return false;
      }

      /// <summary>
      /// No configuration UI is offered; callers receive null.
      /// </summary>
      public RosterImporterConfigControl GetConfigurationControl()
      {
			return null;
      }

      public Exception LastError
      {
         get
         {
            return m_last;
         }
      }

      /// <summary>
      /// Reports the scheduled trigger type, which fits StartListening always returning false.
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
      /// These two values match the AllowFullCompare and AllowChangeSet attributes in the embedded
      /// schema.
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
            return "iTCCS Importer";
         }
      }

      public string ConfiguredName
      {
         get
         {
            return "ITCCS";
         }
      }
      
      /// <summary>
      /// Matches the ImporterId attribute in the embedded schema.
      /// </summary>
      public int ImporterId
      {
         get
         {
            return 1011;
         }
      }

      public bool Verbose
      {
         get
         {
            // With a config loaded, only the exact text "True" counts as true, so a missing
            // attribute reads as false here even though Prepare stored true for that case.
            if ( m_config != null )
               return m_config.DocumentElement.GetAttribute( "Verbose" ) == "True" ? true : false;
            return m_verbose;
         }

         // Writes through to the loaded config as "True" or "False" (bool.ToString), which the
         // getter reads back unchanged; Save is needed to make the change last.
         set
         {
            m_verbose = value;
            if ( m_config != null )
               m_config.DocumentElement.SetAttribute( "Verbose", value.ToString() );
         }
      }

      /// <summary>
      /// Requires a successful Prepare, because the folder comes from m_config. With no config
      /// loaded, the Folder lookup throws, the exception is reported and stored, and the method
      /// returns false.
      /// </summary>
      public bool Execute( ImportType importType )
      {
         try
         {
            bool  ret = true;
            // A fresh document is parsed on every run, so rewriting the paths below never changes
            // the embedded text; repeated runs never add the folder twice.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml( xml );
            // Overrides the schema's fixed Verbose="True" with this connector's current setting,
            // worked out by the getter's rules.
            doc.DocumentElement.SetAttribute( "Verbose", Verbose.ToString() );

            // SelectNodes with a bare name matches only direct children of the root, which is
            // where all four FileDataSource elements sit.
            foreach( XmlElement fe in doc.DocumentElement.SelectNodes( "FileDataSource" ) )
            {
               // Joins the folder and file name with a single backslash and no trimming. Folder
               // "C:\data" and "Roster.csv" give "C:\data\Roster.csv". A Folder ending in a
               // backslash gives a doubled separator, and a missing Folder attribute gives
               // "\Roster.csv".
               fe.SetAttribute( "FilePath", m_config.DocumentElement.GetAttribute( "Folder" ) + "\\" + fe.GetAttribute( "FilePath" ) );
            }

            // The using block disposes the importer on every path out, including the early return
            // and any exception.
            using ( SchemaDataImporter importer = new SchemaDataImporter( null, true, true ) )
            {
               importer.Prepare( doc );
               ret = importer.Execute( importType );
               // On failure the inner importer's error is copied to LastError and the method
               // returns before CleanUp; only disposal runs after that.
               if ( !ret )
               {
                  m_last = importer.LastError;
                  return false;
               }
               // CleanUp runs only after a successful Execute, so ret is always true when control
               // reaches the return below.
               importer.CleanUp();
            }

            return ret;
         }
         catch ( Exception ex )
         {
            // Exceptions from parsing, path rewriting or the inner importer are reported and
            // stored, and the method returns false instead of throwing.
            ExceptionManager.ReportException( ex );
            m_last = ex;
         }
         return false;
      }
      
      /// <summary>
      /// Returns a new parse of the embedded schema without the folder paths or Verbose value that
      /// Execute applies, so callers see the bare file names and Verbose="True".
      /// </summary>
      public XmlDocument GetSchemaXmlDocument()
      {
         XmlDocument doc = new XmlDocument();
         doc.LoadXml( xml );
         return doc;
      }
            
      #region IDisposable Members

      /// <summary>
      /// Holds no unmanaged resources; each run's SchemaDataImporter is disposed inside Execute.
      /// </summary>
      public void Dispose()
      {
      }

      #endregion
   }
}
