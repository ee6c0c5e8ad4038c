/*
 * Runs a roster import by merging a fixed XML import schema, held in a string, with a
 * per-installation XML configuration file, then handing the result to an ISchemaDataImporter.
 * Prepare loads the configuration file and must succeed before Execute or Save can do their work,
 * because both read the loaded document. On every call, Execute parses the schema again, prefixes
 * each data-file path with the configuration's Folder attribute and swaps in any Override
 * elements. It then calls Prepare, Execute and CleanUp on the wrapped importer, in that order.
 * Failures are caught, stored for LastError and returned as false rather than thrown.
 */
using System;
using System.Xml;
using DormeVik.Roster.Import;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;

namespace DormeVik.Connectors
{
    /// <summary>
    /// Most descriptive members return fixed values; the import work itself is delegated to the
    /// wrapped schema importer from Execute.
    /// </summary>
    public class EschoolPlusFileRosterImporter : IDataImporter, IDisposable, ISchemaHolder
    {
        /// <summary>
        /// Set once in the constructor, so the same instance receives the merged schema on every
        /// Execute call and is disposed with this object.
        /// </summary>
        private readonly ISchemaDataImporter _schemaDataImporter;
        /// <summary>
        /// Loaded by Prepare and set to null by CleanUp or a failed Prepare; while it is null,
        /// Execute and Save throw internally and return false.
        /// </summary>
        private XmlDocument m_config = null;
        /// <summary>
        /// Save writes the configuration back to this same path, including any Verbose change made
        /// through the property.
        /// </summary>
        private string cFile = string.Empty;
        /// <summary>
        /// Holds the most recent exception or wrapped-importer error, exposed through LastError;
        /// nothing clears it, so a later success leaves the old error in place.
        /// </summary>
        private Exception m_last = null;
        /// <summary>
        /// Fallback verbosity, read only while m_config is null; otherwise the Verbose getter reads
        /// the document attribute directly.
        /// </summary>
        private bool m_verbose;
        /// <summary>
        /// Import schema with four FileDataSource entries (staff.csv, students.csv, courses.csv,
        /// roster.csv) whose FilePath values are bare file names that Execute prefixes with the
        /// configured Folder. The Term and RosterEntry blocks each repeat six times, differing only
        /// in their If attribute and in the quoted literal "1" to "6" that ends UniqueColumns. Each
        /// RosterEntry's TermId Lookup ends with the same literal as its Term counterpart, so
        /// changing one set without the other makes their key lists disagree. The string itself is
        /// never modified; each use parses a fresh copy.
        /// </summary>
        private string xml = @"<SchemaDataImporter ImporterName=""Eschool Plus File Importer"" ConfiguredName=""Eschool Plus File Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1334"" Verbose=""True"">
  <FileDataSource FilePath=""staff.csv"" FieldCount=""3"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  </FileDataSource>
<FileDataSource FilePath=""students.csv"" FieldCount=""26"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
        <Property Name=""EconomicDisadvantage"">
          <Enum Type=""dormevik.model.EconomicDisadvantageStatus"">
            <Translate Type=""Int32"">
              <Source Column=""23"" Type=""String""></Source>
              <Value In=""00"" Out=""0"" />
              <Value In=""01"" Out=""1"" />
              <Value In=""02"" Out=""2"" />
              <Value In=""98"" Out=""98"" />
              <Value In=""99"" Out=""98"" />
              <Value In=""N"" Out=""0"" />
              <Value In=""F"" Out=""1"" />
              <Value In=""R"" Out=""2"" />
              <Value In=""O"" Out=""98"" />
              <Value In=""3"" Out=""1"" />
              <Value In=""1"" Out=""1"" />
              <Value In=""2"" Out=""2"" />
              <Value In=""9"" Out=""2"" />
              <Value In="""" Out=""0"" />
              <Default Type=""Int32"">0</Default>
            </Translate>
          </Enum>
        </Property>
        <Property Name=""MigrantStatus""> 
         <Enum Type=""dormevik.model.MigrantStatus"">
             <Translate Type=""Int32"">
              <Source Column=""24"" Type=""String""></Source>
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
                <Value In=""1"" Out=""8"" />
                <Value In=""2"" Out=""9"" />
                <Value In=""3"" Out=""1"" />
                <Value In=""4"" Out=""2"" />
                <Value In=""5"" Out=""10"" />
                <Value In=""6"" Out=""12"" />
                <Value In=""7"" Out=""14"" />
                <Value In=""H"" Out=""8"" />
                <Value In=""I"" Out=""9"" />
                <Value In=""A"" Out=""1"" />
                <Value In=""B"" Out=""2"" />
                <Value In=""P"" Out=""10"" />
                <Value In=""W"" Out=""12"" />
                <Value In=""M"" Out=""14"" />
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
  </FileDataSource>
  <FileDataSource FilePath=""courses.csv"" FieldCount=""16"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  </FileDataSource>
<FileDataSource FilePath=""roster.csv"" FieldCount=""12"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  </FileDataSource>
</SchemaDataImporter>";

        /// <summary>
        /// An injected importer replaces the default one; either way this object takes ownership of
        /// it and disposes it in Dispose.
        /// </summary>
        public EschoolPlusFileRosterImporter(DormeVik.Roster.Import.ISchemaDataImporter schemaDataImporter = null)
        {
            // Because of the null-coalescing default, passing null and passing nothing both
            // produce a SchemaDataImporter built with the fixed arguments (null, true, true).
            _schemaDataImporter = schemaDataImporter ?? new SchemaDataImporter(null, true, true);
        }
        /// <summary>
        /// Loads the configuration file and records its path and verbosity, returning true on
        /// success. On any failure the exception is reported and kept in LastError, m_config is
        /// reset to null, and false is returned, so callers must check the result before calling
        /// Execute.
        /// </summary>
        public bool Prepare(string configFile)
        {
            try
            {
                // The current Organization is overridden first, so the override stays in effect
                // even when the file load below fails.
                var o = new Organization("11111111-1111-1111-1111-111111111111");
                Organization.OverrideCurrentOrganization(o);
                // cFile is set before loading, so after a failed load it still holds that path
                // while m_config is null.
                cFile = configFile;
                m_config = new XmlDocument();
                // XmlDocument.Load throws on a missing file or malformed XML; both cases land in
                // the catch below.
                m_config.Load(configFile);
                // Any value other than exactly "False", including a missing attribute, makes
                // m_verbose true; for example, Verbose="false" in lower case yields true here.
                m_verbose = (m_config.DocumentElement.GetAttribute("Verbose") != "False");
            }
            catch (Exception ex) { 
                // Prepare both reports the exception through ExceptionManager and stores it; Save
                // only stores it.
                ExceptionManager.ReportException(ex);
                m_last = ex;
                // Without this reset, m_config would still hold the empty document created before
                // the failed Load; with it, Verbose falls back to m_verbose and Execute and Save
                // fail cleanly.
                m_config = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false without doing anything; TriggerType is Scheduled, so there is no listener
        /// to start.
        /// </summary>
        public bool StartListening()
        {
            return false;
        }

        /// <summary>
        /// Returns false without doing anything, matching StartListening.
        /// </summary>
        public bool StopListening()
        {
            return false;
        }

        /// <summary>
        /// Drops the configuration and its path but keeps m_verbose, m_last and the wrapped
        /// importer; Prepare must be called again before Execute or Save will succeed.
        /// </summary>
        public bool CleanUp()
        {
            m_config = null;
            cFile = string.Empty;
            return true;
        }

        /// <summary>
        /// Returns true without creating anything; neither argument is used.
        /// </summary>
        public bool Create(string configFile, int importerId)
        {
            return true;
        }

        /// <summary>
        /// Writes m_config back to the file it was loaded from. Returns false and stores the
        /// exception if Prepare has not succeeded (m_config is null) or the write fails; unlike
        /// Prepare and Execute, it does not call ExceptionManager.
        /// </summary>
        public bool Save()
        {
            try
            {
                m_config.Save(cFile);
            }
            catch (Exception ex) { m_last = ex; return false; }
            return true;

        }

        /// <summary>
        /// Returns null; no configuration control is supplied.
        /// </summary>
        public RosterImporterConfigControl GetConfigurationControl()
        {
            return null;
        }

        /// <summary>
        /// Holds the last failure from Prepare, Save or Execute, or the wrapped importer's
        /// LastError when its Execute returns false.
        /// </summary>
        public Exception LastError { get { return m_last; } }
        /// <summary>
        /// Fixed as Scheduled, consistent with StartListening and StopListening both returning
        /// false.
        /// </summary>
        public TriggerType TriggerType { get { return TriggerType.Scheduled; } }

        /// <summary>
        /// Fixed as Organization mode, in line with Prepare overriding the current Organization.
        /// </summary>
        public SyncMode SynchronizationMode { get { return SyncMode.Organization; } }
        public bool AllowFullCompare { get { return true; } }
        /// <summary>
        /// Matches AllowChangeSet="False" and AllowFullCompare="True" on the schema root.
        /// </summary>
        public bool AllowChangeSet { get { return false; } }
        public string ImporterName { get { return "Eschool Plus File Importer"; } }
        /// <summary>
        /// Differs from the schema's ConfiguredName attribute, which is "Eschool Plus File
        /// Importer"; ImporterName and ImporterId do match the schema root.
        /// </summary>
        public string ConfiguredName { get { return "EschoolPlusFile"; } }
        public int ImporterId { get { return 1334; } }
        /// <summary>
        /// Read from and written to the configuration document when one is loaded, so a change
        /// survives Save; otherwise the value lives only in m_verbose.
        /// </summary>
        public bool Verbose
        {
            get
            {
                // With a document loaded, only an exact "True" counts. A missing attribute
                // therefore reads as false here, even though Prepare set m_verbose to true for the
                // same file.
                if (m_config != null)
                {
                    if (m_config.DocumentElement.GetAttribute("Verbose") == "True") return true;
                    else return false;
                }
                else
                    return m_verbose;
            }
            set
            {
                // m_verbose is updated even when a document is loaded, so it stays current if
                // CleanUp later drops the document.
                m_verbose = value;
                // Stored as "True" or "False" by bool.ToString, the exact strings that the getter
                // and Prepare compare against.
                if (m_config != null)
                    m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
            }
        }

        /// <summary>
        /// Builds this run's schema and passes it through the wrapped importer, returning that
        /// importer's result. Needs a successful Prepare first: if m_config is null, the first read
        /// of its Folder attribute throws, and the exception is caught, reported and returned as
        /// false.
        /// </summary>
        public bool Execute(ImportType importType)
        {
            try
            {
                // This initial true is always overwritten by the wrapped Execute result below.
                bool ret = true;
                XmlDocument xmld = new XmlDocument();
                // Parsing fresh on each call keeps Folder prefixes and overrides from earlier runs
                // from piling up.
                xmld.LoadXml(xml);
                // Copies the effective verbosity onto the schema root, replacing the schema's own
                // Verbose="True".
                xmld.DocumentElement.SetAttribute("Verbose", Verbose.ToString());
                foreach (XmlElement xe in xmld.DocumentElement.SelectNodes("FileDataSource"))
                {
                    // Joins with a backslash; for example, Folder="D:\imports" turns staff.csv
                    // into D:\imports\staff.csv.
                    xe.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + "\\" + xe.GetAttribute("FilePath"));
                }
                // Overrides are applied after path prefixing, so a replacement FileDataSource
                // keeps whatever FilePath it carries, without the Folder prefix.
                foreach (XmlElement e in m_config.DocumentElement.SelectNodes("Override"))
                {
                    // Path is an XPath expression evaluated with the schema root as context; if it
                    // matches nothing, xe is null, the next use of xe throws, and the whole run
                    // fails.
                    XmlElement xe = (XmlElement)xmld.DocumentElement.SelectSingleNode(e.GetAttribute("Path"));
                    // Only the first child of the Override is used, and it must be an element or
                    // the cast throws; any further children are ignored.
                    XmlElement f = (XmlElement)e.ChildNodes[0];
                    // ImportNode makes a deep copy in the schema document, which ReplaceChild
                    // needs because a node from another document cannot be inserted directly.
                    f = (XmlElement)xe.OwnerDocument.ImportNode(f, true);
                    // Replaces the matched element in place, so it keeps its position among its
                    // siblings.
                    xe.ParentNode.ReplaceChild(f, xe);
                }
                // The wrapped importer is prepared with the merged document, not the raw schema
                // string.
                _schemaDataImporter.Prepare(xmld);
                ret = _schemaDataImporter.Execute(importType);
                // On failure, CleanUp on the wrapped importer is not called on this path.
                if (!ret)
                {
                    // Unlike the catch below, this path does not call ExceptionManager; the
                    // wrapped importer's LastError is passed through as it is.
                    m_last = _schemaDataImporter.LastError;
                    return false;
                }
                // CleanUp runs only after a successful Execute; an exception from it is caught
                // below and turns the run into a false result.
                _schemaDataImporter.CleanUp();
                return ret;
            }
            catch (Exception ex)
            {
                // Exceptions from parsing, override handling or the wrapped importer are reported
                // and stored; none reach the caller.
                ExceptionManager.ReportException(ex);
                m_last = ex;
                return false;
            }
        }

        /// <summary>
        /// Returns a newly parsed copy of the schema without the Folder prefixes, overrides or
        /// Verbose value that Execute applies; changes to the returned document do not affect later
        /// Execute calls.
        /// </summary>
        public XmlDocument GetSchemaXmlDocument()
        {
            XmlDocument xmld = new XmlDocument();
            xmld.LoadXml(xml);
            return xmld;
        }

        /// <summary>
        /// Disposes the wrapped importer even when the caller passed it into the constructor, so
        /// that instance should not be reused afterwards.
        /// </summary>
        public void Dispose()
        {
            // Disposal is delegated entirely to the wrapped importer; the configuration fields
            // hold nothing that needs releasing.
            if (_schemaDataImporter != null)
                _schemaDataImporter.Dispose();
        }
    }
}
