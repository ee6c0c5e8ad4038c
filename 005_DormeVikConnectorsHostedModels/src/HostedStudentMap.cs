/*
 * Defines two CsvHelper column layouts for HostedStudent, one for each roster CSV version, by
 * mapping every property to a fixed zero-based column index inside the class map constructors.
 * Both layouts share columns 0 through 23 in the same order. Version 3 inserts Migrant and
 * Homeless at 24 and 25, which pushes the last five columns two places to the right. Enum-typed
 * and date properties go through named type converters, while the rest use CsvHelper's default
 * conversion.
 */
using CsvHelper.Configuration;
using DormeVik.Model;

namespace DormeVik.Connectors.Hosted.Models
{
    /// <summary>
    /// Version 3 layout: 31 columns, indexes 0 to 30, with ID last.
    /// </summary>
    public class HostedStudentV3Map : ClassMap<HostedStudent>
    {
        public HostedStudentV3Map()
        {
            // Passing true reuses the member map CsvHelper already holds for the property instead
            // of adding a second one. Index fixes the column by position, so reordering these
            // lines leaves the file unchanged, but editing a number moves the column.
            Map(s => s.LocalId, true).Index(0);
            Map(s => s.StateId, true).Index(1);
            Map(s => s.FirstName, true).Index(2);
            Map(s => s.MiddleName, true).Index(3);
            Map(s => s.LastName, true).Index(4);
            Map(s => s.Suffix, true).Index(5);
            // Each enum-typed column gets a converter built for that same enum type, so a new
            // status field needs its own Map line, a matching converter and an unused index.
            Map(s => s.Gender, true).Index(6).TypeConverter<EnumIntTypeConverter<Gender>>();
            Map(s => s.Ethnicity, true).Index(7).TypeConverter<EnumIntTypeConverter<Ethnicity>>();
            Map(s => s.BirthDate, true).Index(8).TypeConverter<DateTimeTypeConverter>();
            Map(s => s.GradeLevel, true).Index(9).TypeConverter<EnumIntTypeConverter<GradeLevel>>();
            Map(s => s.LocalCampusId, true).Index(10);
            Map(s => s.AdvisorSisId, true).Index(11);
            Map(s => s.SpecialEducation, true).Index(12).TypeConverter<EnumIntTypeConverter<SpecialEducationStatus>>();
            Map(s => s.GT, true).Index(13).TypeConverter<EnumIntTypeConverter<GTStatus>>();
            Map(s => s.Section504, true).Index(14).TypeConverter<EnumIntTypeConverter<Section504Status>>();
            Map(s => s.AtRisk, true).Index(15).TypeConverter<EnumIntTypeConverter<AtRiskStatus>>();
            Map(s => s.Bilingual, true).Index(16).TypeConverter<EnumIntTypeConverter<BilingualStatus>>();
            Map(s => s.ESL, true).Index(17).TypeConverter<EnumIntTypeConverter<ESLStatus>>();
            Map(s => s.CareerTech, true).Index(18).TypeConverter<EnumIntTypeConverter<CareerTechStatus>>();
            Map(s => s.Title1, true).Index(19).TypeConverter<EnumIntTypeConverter<Title1Status>>();
            Map(s => s.LEP, true).Index(20).TypeConverter<EnumIntTypeConverter<LEPStatus>>();
            Map(s => s.EconomicDisadvantage, true).Index(21).TypeConverter<EnumIntTypeConverter<EconomicDisadvantageStatus>>();
            Map(s => s.InstructionalSetting, true).Index(22).TypeConverter<EnumIntTypeConverter<InstructionalSetting>>();
            Map(s => s.RTI, true).Index(23).TypeConverter<EnumIntTypeConverter<RTIStatus>>();
            // Migrant and Homeless exist only in this layout. In version 2, indexes 24 and 25 hold
            // YearsInUSSchools and EnrollmentDate, so reading a file with the wrong map shifts
            // every later column by two.
            Map(s => s.Migrant, true).Index(24).TypeConverter<EnumIntTypeConverter<MigrantStatus>>();
            Map(s => s.Homeless, true).Index(25).TypeConverter<EnumIntTypeConverter<HomelessStatus>>();
            Map(s => s.YearsInUSSchools, true).Index(26);
            Map(s => s.EnrollmentDate, true).Index(27).TypeConverter<DateTimeTypeConverter>();
            Map(s => s.RosterHash, true).Index(28);
            Map(s => s.SisId, true).Index(29);
            // ID is the final column at 30, so a field appended after it would take index 31.
            Map(s => s.ID, true).Index(30);
        }
    }

    /// <summary>
    /// Version 2 layout: 29 columns, indexes 0 to 28, matching version 3 minus the Migrant and
    /// Homeless columns.
    /// </summary>
    public class HostedStudentV2Map : ClassMap<HostedStudent>
    {
        public HostedStudentV2Map()
        {
            Map(s => s.LocalId, true).Index(0);
            Map(s => s.StateId, true).Index(1);
            Map(s => s.FirstName, true).Index(2);
            Map(s => s.MiddleName, true).Index(3);
            Map(s => s.LastName, true).Index(4);
            Map(s => s.Suffix, true).Index(5);
            Map(s => s.Gender, true).Index(6).TypeConverter<EnumIntTypeConverter<Gender>>();
            Map(s => s.Ethnicity, true).Index(7).TypeConverter<EnumIntTypeConverter<Ethnicity>>();
            Map(s => s.BirthDate, true).Index(8).TypeConverter<DateTimeTypeConverter>();
            Map(s => s.GradeLevel, true).Index(9).TypeConverter<EnumIntTypeConverter<GradeLevel>>();
            Map(s => s.LocalCampusId, true).Index(10);
            Map(s => s.AdvisorSisId, true).Index(11);
            Map(s => s.SpecialEducation, true).Index(12).TypeConverter<EnumIntTypeConverter<SpecialEducationStatus>>();
            Map(s => s.GT, true).Index(13).TypeConverter<EnumIntTypeConverter<GTStatus>>();
            Map(s => s.Section504, true).Index(14).TypeConverter<EnumIntTypeConverter<Section504Status>>();
            Map(s => s.AtRisk, true).Index(15).TypeConverter<EnumIntTypeConverter<AtRiskStatus>>();
            Map(s => s.Bilingual, true).Index(16).TypeConverter<EnumIntTypeConverter<BilingualStatus>>();
            Map(s => s.ESL, true).Index(17).TypeConverter<EnumIntTypeConverter<ESLStatus>>();
            Map(s => s.CareerTech, true).Index(18).TypeConverter<EnumIntTypeConverter<CareerTechStatus>>();
            Map(s => s.Title1, true).Index(19).TypeConverter<EnumIntTypeConverter<Title1Status>>();
            Map(s => s.LEP, true).Index(20).TypeConverter<EnumIntTypeConverter<LEPStatus>>();
            Map(s => s.EconomicDisadvantage, true).Index(21).TypeConverter<EnumIntTypeConverter<EconomicDisadvantageStatus>>();
            Map(s => s.InstructionalSetting, true).Index(22).TypeConverter<EnumIntTypeConverter<InstructionalSetting>>();
            Map(s => s.RTI, true).Index(23).TypeConverter<EnumIntTypeConverter<RTIStatus>>();
            // Without Migrant and Homeless, YearsInUSSchools moves up to 24, and the four columns
            // after it follow at 25 through 28.
            Map(s => s.YearsInUSSchools, true).Index(24);
            Map(s => s.EnrollmentDate, true).Index(25).TypeConverter<DateTimeTypeConverter>();
            Map(s => s.RosterHash, true).Index(26);
            Map(s => s.SisId, true).Index(27);
            Map(s => s.ID, true).Index(28);
        }
    }
}
