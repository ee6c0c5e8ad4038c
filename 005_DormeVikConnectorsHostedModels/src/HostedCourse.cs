/*
 * Maps one CSV row onto sixteen settable properties, with CsvHelper's Index attributes fixing each
 * column's position from 0 to 16. CourseType is converted through EnumIntTypeConverter<CourseType>
 * rather than CsvHelper's default enum handling. Equals and GetHashCode both cover all sixteen
 * settable properties, so two instances match only when every column matches, the numeric
 * identifiers included. RosterHash has no backing field: each read runs GetRosterHash over the
 * current values, so it follows later edits.
 */
using System;
using CsvHelper;
using CsvHelper.Configuration.Attributes;
using DormeVik.Model;

namespace DormeVik.Connectors.Hosted.Models
{
    public class HostedCourse
    {
        /// <summary>
        /// Index values are column positions. Changing one moves that column, so rows laid out in
        /// the old order would land in the wrong properties.
        /// </summary>
        [Index(0)]
        public string StaffId { get; set; }
        [Index(1)]
        public string CourseTitle { get; set; }
        [Index(2)]
        public string LocalCourseCode { get; set; }
        [Index(3)]
        public string SectionLocalCode { get; set; }
        [Index(4)]
        public int TermNumber { get; set; }
        [Index(5)]
        public string Period { get; set; }
        [Index(6)]
        public string LocalCampusId { get; set; }
        [Index(7)]
        public string SchoolYear { get; set; }
        /// <summary>
        /// The converter named here handles this column both ways in place of the default enum
        /// conversion.
        /// </summary>
        [Index(8)]
        [TypeConverter(typeof(EnumIntTypeConverter<CourseType>))]
        public CourseType CourseType { get; set; }
        [Index(9)]
        public string AdvisorStaffId { get; set; }
        [Index(10)]
        public int CourseId { get; set; }
        [Index(11)]
        public int SectionId { get; set; }
        [Index(12)]
        public int TermId { get; set; }
        /// <summary>
        /// Get-only and recomputed on every access. It changes whenever any of the thirteen
        /// properties GetRosterHash folds in changes.
        /// </summary>
        [Index(13)]
        public int RosterHash => GetRosterHash();
        [Index(14)]
        public string CourseSisId { get; set; }
        [Index(15)]
        public string SectionSisId { get; set; }
        [Index(16)]
        public string TermSisId { get; set; }

        /// <summary>
        /// The static string.Equals is ordinal and counts two nulls as equal, so null and an empty
        /// string differ. RosterHash is left out because it derives from compared fields. Any new
        /// property must be added here and in GetHashCode together, or equal objects could hash
        /// differently.
        /// </summary>
        protected bool Equals(HostedCourse other)
        {
            return string.Equals(StaffId, other.StaffId) && string.Equals(CourseTitle, other.CourseTitle) && string.Equals(LocalCourseCode, other.LocalCourseCode) && string.Equals(SectionLocalCode, other.SectionLocalCode) && TermNumber == other.TermNumber && string.Equals(Period, other.Period) && string.Equals(LocalCampusId, other.LocalCampusId) && string.Equals(SchoolYear, other.SchoolYear) && CourseType == other.CourseType && string.Equals(AdvisorStaffId, other.AdvisorStaffId) && CourseId == other.CourseId && SectionId == other.SectionId && TermId == other.TermId && string.Equals(CourseSisId, other.CourseSisId) && string.Equals(SectionSisId, other.SectionSisId) && string.Equals(TermSisId, other.TermSisId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so a derived instance never equals a base one,
            // which keeps Equals symmetric.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((HostedCourse) obj);
        }

        /// <summary>
        /// Folds the same sixteen properties as Equals, in the same order, by multiplying by 397
        /// and XOR-ing, with null strings adding 0. String parts come from string.GetHashCode,
        /// which on .NET Core differs from one process to the next. Changing a property of an
        /// instance already held as a hash set entry or dictionary key leaves it filed under its
        /// old hash.
        /// </summary>
        public override int GetHashCode()
        {
            // Lets the multiplications wrap instead of throwing OverflowException when the project
            // is built with overflow checking.
            unchecked
            {
                var hashCode = (StaffId != null ? StaffId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (CourseTitle != null ? CourseTitle.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LocalCourseCode != null ? LocalCourseCode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SectionLocalCode != null ? SectionLocalCode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ TermNumber;
                hashCode = (hashCode * 397) ^ (Period != null ? Period.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LocalCampusId != null ? LocalCampusId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SchoolYear != null ? SchoolYear.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int) CourseType;
                hashCode = (hashCode * 397) ^ (AdvisorStaffId != null ? AdvisorStaffId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ CourseId;
                hashCode = (hashCode * 397) ^ SectionId;
                hashCode = (hashCode * 397) ^ TermId;
                hashCode = (hashCode * 397) ^ (CourseSisId != null ? CourseSisId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SectionSisId != null ? SectionSisId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (TermSisId != null ? TermSisId.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Content fingerprint: the same steps as GetHashCode minus CourseId, SectionId and TermId,
        /// so records differing only in those identifiers share a fingerprint. Strings are hashed
        /// by StableHash, so the written value is the same in every run. Field order matters,
        /// and reordering or adding a field changes every value.
        /// </summary>
        public int GetRosterHash()
        {
            unchecked
            {
                var rosterHash = (StaffId != null ? StableHash.Of(StaffId) : 0);
                rosterHash = (rosterHash * 397) ^ (CourseTitle != null ? StableHash.Of(CourseTitle) : 0);
                rosterHash = (rosterHash * 397) ^ (LocalCourseCode != null ? StableHash.Of(LocalCourseCode) : 0);
                rosterHash = (rosterHash * 397) ^ (SectionLocalCode != null ? StableHash.Of(SectionLocalCode) : 0);
                rosterHash = (rosterHash * 397) ^ TermNumber;
                rosterHash = (rosterHash * 397) ^ (Period != null ? StableHash.Of(Period) : 0);
                rosterHash = (rosterHash * 397) ^ (LocalCampusId != null ? StableHash.Of(LocalCampusId) : 0);
                rosterHash = (rosterHash * 397) ^ (SchoolYear != null ? StableHash.Of(SchoolYear) : 0);
                // Example: with every string null, TermNumber 2 and CourseType 0, the value is 2
                // after TermNumber, then 794, 315218 and 125141546. This step's product,
                // 49681193762, then wraps to -1858413790.
                rosterHash = (rosterHash * 397) ^ (int) CourseType;
                rosterHash = (rosterHash * 397) ^ (AdvisorStaffId != null ? StableHash.Of(AdvisorStaffId) : 0);
                rosterHash = (rosterHash * 397) ^ (CourseSisId != null ? StableHash.Of(CourseSisId) : 0);
                rosterHash = (rosterHash * 397) ^ (SectionSisId != null ? StableHash.Of(SectionSisId) : 0);
                rosterHash = (rosterHash * 397) ^ (TermSisId != null ? StableHash.Of(TermSisId) : 0);
                return rosterHash;
            }
        }
    }
}
