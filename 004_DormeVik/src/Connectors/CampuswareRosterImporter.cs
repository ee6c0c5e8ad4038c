/*
 * Imports a roster from comma-separated export files in a configured folder by handing an embedded
 * mapping schema to SchemaDataImporter. Prepare loads a small XML config whose root element
 * carries the Folder and Verbose attributes. Execute needs that config loaded, because every file
 * path is built from Folder. Before the schema runs, Execute rewrites CrsSection.txt and
 * Roster.txt into -Fixed copies with trimmed course codes, since the schema reads those copies
 * rather than the originals. Prepare, Save and Execute catch failures, store them for LastError
 * and return false instead of throwing.
 */
using System;
using System.Xml;
using System.Data;
using System.IO;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.NetworkInformation;
using DormeVik;
using DormeVik.Utility.ExceptionManagement;
using DormeVik.Exceptions;
using DormeVik.Data;
using DormeVik.Data.CSV;
using DormeVik.Roster.Import;

namespace DormeVik.Connectors
{
	/// <summary>
	/// Listening, creation, the configuration control, row checking and disposal are fixed returns
	/// or empty bodies; only Prepare, Execute, Save, CleanUp and Verbose read or change state.
	/// </summary>
	public class CampuswareRosterImporter : IDataImporter, IDisposable, IRosterVerifier
	{
		/// <summary>
		/// Loaded config document. It is null before Prepare, after a failed Prepare and after
		/// CleanUp, and Execute and Save dereference it without a null check.
		/// </summary>
		XmlDocument m_config = null;
		/// <summary>
		/// Path Prepare loaded the config from, kept so Save writes back to the same file.
		/// </summary>
		string cFile = string.Empty;
		/// <summary>
		/// Last caught exception. Neither a later success nor CleanUp clears it, so LastError can
		/// report an older failure.
		/// </summary>
		Exception m_last = null;
		/// <summary>
		/// Fallback Verbose value, read only while no config document is loaded.
		/// </summary>
		bool m_verbose = false;

		/// <summary>
		/// Mapping schema with one FileDataSource per file. Its FilePath values are bare names that
		/// Execute prefixes with the folder. Source columns are zero-based positions in each row.
		/// Section and Term refer back through Master Position 1 and 2 to the Course and Section
		/// declared with Master 1 and 2 in the same source. The roster's Term lookup lists columns
		/// 1,2,4,5,3 in the same order as Term's key columns 2,3,6,7,4, so roster column 1 lines up
		/// with CrsSection column 2. That is why both files get the same course-code trimming.
		/// </summary>
		private string xml = @"<SchemaDataImporter ImporterName=""Campusware Data Importer"" ConfiguredName=""Campusware Data Importer"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""1020"" Verbose=""True"">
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
              <Value In=""H"" Out=""8"" />
              <Value In=""B"" Out=""2"" />
              <Value In=""A"" Out=""1"" />
              <Value In=""I"" Out=""9"" />
              <Value In=""W"" Out=""12"" />
              <Value In=""P"" Out=""10"" />
              <Value In=""T"" Out=""14"" />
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
  <FileDataSource FilePath=""CrsSection-Fixed.txt"" FieldCount=""9"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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
  <FileDataSource FilePath=""Roster-Fixed.txt"" FieldCount=""6"" Quote=""&quot;"" DateFormat=""MM/dd/yyyy"">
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

		public CampuswareRosterImporter()
		{
		}
		#region IDataImporter Members

		/// <summary>
		/// Must return true before Execute or Save can work, since both read m_config.
		/// </summary>
		public bool Prepare(string configFile)
		{
			try
			{
				//override the current organization
				Organization org = new Organization("11111111-1111-1111-1111-111111111111");
				// The organization override is applied before the config file is read, so it has
				// already run when a load error sends control to the catch block.
				Organization.OverrideCurrentOrganization(org);

				// Stored before loading, so cFile keeps this path even if the load then fails.
				cFile = configFile;

				m_config = new XmlDocument();
				m_config.Load(configFile);
				// A missing attribute yields an empty string, which is not "False", so m_verbose
				// becomes true. Only the exact text False turns it off.
				m_verbose = m_config.DocumentElement.GetAttribute("Verbose") != "False";
			}
			catch (Exception ex)
			{
				// m_config is nulled after reporting, so a partly loaded document is never used.
				// Verbose then falls back to m_verbose, and Execute fails fast.
				ExceptionManager.ReportException(ex);
				m_last = ex;
				m_config = null;
				return false;
			}

			return true;
		}


		/// <summary>
		/// Always false, matching the Scheduled trigger type: nothing is ever started.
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
		/// Only the config and its path are dropped. m_last and m_verbose survive, so Verbose
		/// afterwards returns the last stored fallback value.
		/// </summary>
		public bool CleanUp()
		{
			m_config = null;
			cFile = string.Empty;
			return true;
		}


		/// <summary>
		/// Ignores both arguments and changes no state.
		/// </summary>
		public bool Create(string configFile, int importerId)
		{
			return true;
		}

		/// <summary>
		/// Writes the config back, including any Verbose change made through the setter. If Prepare
		/// never succeeded, m_config is null and the resulting exception becomes a false return.
		/// Unlike Prepare and Execute, this path does not pass the exception to ExceptionManager.
		/// </summary>
		public bool Save()
		{
			try
			{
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
		/// Returns null, so no configuration control is offered.
		/// </summary>
		public RosterImporterConfigControl GetConfigurationControl()
		{
			return null;
		}

		public Exception LastError
		{
			get { return m_last; }
		}


		/// <summary>
		/// These fixed values do not depend on the loaded config. AllowFullCompare, AllowChangeSet
		/// and ImporterId match the attributes on the embedded schema's root.
		/// </summary>
		public TriggerType TriggerType
		{
			get { return TriggerType.Scheduled; }
		}

		public SyncMode SynchronizationMode
		{
			get { return SyncMode.Organization; }
		}

		public bool AllowFullCompare
		{
			get { return true; }
		}

		public bool AllowChangeSet
		{
			get { return false; }
		}

		public string ImporterName
		{
			get { return "Campusware Importer"; }
		}

		public string ConfiguredName
		{
			get { return "Campusware"; }
		}

		public int ImporterId
		{
			get { return 1020; }
		}

		/// <summary>
		/// While a config is loaded, its attribute wins over m_verbose, and m_verbose is used only
		/// when no document is loaded.
		/// </summary>
		public bool Verbose
		{
			get
			{
				if (m_config != null)
				{
					// Only the exact text True counts here, so a config without the attribute
					// reads as false. Prepare, by contrast, set m_verbose to true in that same
					// case.
					if (m_config.DocumentElement.GetAttribute("Verbose") == "True")
						return true;
					else
						return false;
				}
				else
					return m_verbose;
			}
			set
			{
				// bool.ToString produces True or False, which the getter's exact comparison reads
				// back unchanged.
				m_verbose = value;
				if (m_config != null)
					m_config.DocumentElement.SetAttribute("Verbose", value.ToString());
			}
		}

		/// <summary>
		/// The order matters: build the schema copy, rewrite the two fixed files, then run the
		/// schema, because the schema's FilePath entries point at the -Fixed files written here.
		/// </summary>
		public bool Execute(ImportType importType)
		{
			try
			{
				bool bSuccess = true;

				XmlDocument doc = new XmlDocument();
				// Parsing the schema string into a new document on each call means the folder
				// prefixes below are applied exactly once per run.
				doc.LoadXml(xml);
				// The effective Verbose value replaces the embedded True on the root before the
				// schema is handed over.
				doc.DocumentElement.SetAttribute("Verbose", Verbose.ToString());
				foreach (XmlElement e in doc.DocumentElement.SelectNodes("FileDataSource"))
				{
					// With Folder set to D:\roster, Teacher.txt becomes D:\roster\Teacher.txt. A
					// missing Folder attribute leaves a leading backslash.
					e.SetAttribute("FilePath", m_config.DocumentElement.GetAttribute("Folder") + "\\" + e.GetAttribute("FilePath"));
				}

				// Fix the CRS IDs if they were truncated to 0 and 1 length, for example 1660-0 should be 1660, and YYYY-1 should be YYYY
				CSVToDataTable csvToDataTable = new CSVToDataTable();
				DataTableToCSV dataTableToCSV = new DataTableToCSV();
				DataTable crsSectionDataTable = csvToDataTable.ParseCSVFile(m_config.DocumentElement.GetAttribute("Folder") + "\\" + "CrsSection.txt");
				// Both originals are parsed into memory before any -Fixed file is touched.
				DataTable rosterDataTable = csvToDataTable.ParseCSVFile(m_config.DocumentElement.GetAttribute("Folder") + "\\" + "Roster.txt");
				foreach (DataRow row in crsSectionDataTable.Rows)
				{
					// CrsSection column 2 is the course code the schema maps to LocalCourseCode,
					// and column 3 is the section code it maps to LocalCode.
					string course = ((string)row[2]);
					string section = ((string)row[3]);
					// Either branch cuts the last two characters, so 1660-0 and 1660-1 both become
					// 1660. A value shorter than two characters makes Substring throw, which the
					// outer catch turns into a false return.
					if (!course.EndsWith("-0")) {
						course = course.Substring(0, course.Length - 2); // remove final hyphen and one character
					}
					else {
						course = course.Substring(0, course.Length - 2); // remove final hyphen and one character
					}

					// The trimmed value is written back into the same row, so the in-memory table
					// is what reaches CrsSection-Fixed.txt.
					row[2] = course;
					row[3] = section;
				}
				// Roster columns 1 and 2 hold the course and section codes that the Term lookup
				// pairs with CrsSection columns 2 and 3. They must be trimmed identically, or the
				// lookup key would not match.
				foreach (DataRow row in rosterDataTable.Rows)
				{
					string course = ((string)row[1]);
					string section = ((string)row[2]);
					if (!course.EndsWith("-0"))
					{
						course = course.Substring(0, course.Length - 2); // remove final hyphen and one character
					}
					else
					{
						course = course.Substring(0, course.Length - 2); // remove final hyphen and one character
					}

					row[1] = course;
					row[2] = section;
				}
				// Any -Fixed file left by an earlier run is removed before the new one is written.
				if (File.Exists(m_config.DocumentElement.GetAttribute("Folder") + "\\" + "CrsSection-Fixed.txt")) File.Delete(m_config.DocumentElement.GetAttribute("Folder") + "\\" + "CrsSection-Fixed.txt");
				if (File.Exists(m_config.DocumentElement.GetAttribute("Folder") + "\\" + "Roster-Fixed.txt")) File.Delete(m_config.DocumentElement.GetAttribute("Folder") + "\\" + "Roster-Fixed.txt");
				// Both files must exist before importer.Execute runs, because the schema reads
				// CrsSection-Fixed.txt and Roster-Fixed.txt.
				dataTableToCSV.DataTable2CSV(crsSectionDataTable, m_config.DocumentElement.GetAttribute("Folder") + "\\" + "CrsSection-Fixed.txt", ",", false);
				dataTableToCSV.DataTable2CSV(rosterDataTable, m_config.DocumentElement.GetAttribute("Folder") + "\\" + "Roster-Fixed.txt", ",", false);

				// The using block disposes the importer on every exit, including the early return
				// on failure.
				using (SchemaDataImporter importer = new SchemaDataImporter(null, true, true))
				{
					importer.Prepare(doc);
					bSuccess = importer.Execute(importType);

					// On failure the importer's own error replaces m_last, and CleanUp is skipped,
					// though Dispose still runs.
					if (!bSuccess)
					{
						m_last = importer.LastError;
						return false;
					}
					importer.CleanUp();
				}

				// Only a successful import reaches this return, so bSuccess is true here.
				return bSuccess;
			}
			catch (Exception ex)
			{
				ExceptionManager.ReportException(ex);
				m_last = ex;
				return false;
			}
		}


		/// <summary>
		/// Each call returns a new, unmodified copy with bare file names and Verbose set to True,
		/// independent of the loaded config, so a caller's edits do not affect Execute.
		/// </summary>
		public XmlDocument GetSchemaXmlDocument()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			return doc;
		}

		#endregion

		#region IRosterVerifier Members

		 /// <summary>
		 /// Performs no checks on the row.
		 /// </summary>
		 public void CheckRow(IDataSource source, XmlElement objMap)
		{
		}
		#endregion
		#region IDisposable Members
		/// <summary>
		/// Releases nothing; the config is released only by CleanUp.
		/// </summary>
		public void Dispose()
		{

		}
		#endregion


	}
}
