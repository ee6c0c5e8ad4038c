/*
 * Maps a ten-column CSV row through CsvHelper Index attributes. Equals and GetHashCode cover all
 * nine settable properties, while RosterHash, at column 8, is recomputed from the current values
 * on every read.
 */
using System;
using CsvHelper.Configuration.Attributes;

namespace DormeVik.Connectors.Hosted.Models
{
    public class HostedRoster
    {
        [Index(0)]
        public string StudentLocalId { get; set; }
        [Index(1)]
        public string LocalCourseCode { get; set; }
        [Index(2)]
        public string LocalSectionCode { get; set; }
        [Index(3)]
        public int TermNumber { get; set; }
        [Index(4)]
        public string LocalCampusId { get; set; }
        [Index(5)]
        public string SchoolYear { get; set; }
        [Index(6)]
        public int StudentId { get; set; }
        [Index(7)]
        public int TermId { get; set; }
        /// <summary>
        /// Leaves out StudentId and TermId. Two rows that differ only in those share this value,
        /// yet Equals still tells them apart.
        /// </summary>
        [Index(8)]
        public int RosterHash => GetRosterHash();
        [Index(9)]
        public string SisId { get; set; }

        /// <summary>
        /// The string comparisons are ordinal and null-tolerant, and a null differs from an empty
        /// string. Any new property must be added both here and in GetHashCode.
        /// </summary>
        protected bool Equals(HostedRoster other)
        {
            return string.Equals(StudentLocalId, other.StudentLocalId) && string.Equals(LocalCourseCode, other.LocalCourseCode) && string.Equals(LocalSectionCode, other.LocalSectionCode) && TermNumber == other.TermNumber && string.Equals(LocalCampusId, other.LocalCampusId) && string.Equals(SchoolYear, other.SchoolYear) && StudentId == other.StudentId && TermId == other.TermId && string.Equals(SisId, other.SisId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check keeps a derived instance from ever equaling a base one.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((HostedRoster) obj);
        }

        /// <summary>
        /// Uses the same property order as Equals. String parts come from string.GetHashCode, which
        /// on .NET Core varies between processes, so this value holds only within one run.
        /// </summary>
        public override int GetHashCode()
        {
            // Overflow wraps instead of throwing, even under a checked build.
            unchecked
            {
                var hashCode = (StudentLocalId != null ? StudentLocalId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LocalCourseCode != null ? LocalCourseCode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LocalSectionCode != null ? LocalSectionCode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ TermNumber;
                hashCode = (hashCode * 397) ^ (LocalCampusId != null ? LocalCampusId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SchoolYear != null ? SchoolYear.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ StudentId;
                hashCode = (hashCode * 397) ^ TermId;
                hashCode = (hashCode * 397) ^ (SisId != null ? SisId.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Content fingerprint: the GetHashCode steps without StudentId and TermId, with strings
        /// hashed by StableHash so that the written value is the same in every run. Example: with
        /// every string null and TermNumber 1, the value after TermNumber is 1. The three later
        /// null strings then give 397, 157609 and 62570773.
        /// </summary>
        public int GetRosterHash()
        {
            unchecked
            {
                var hashCode = (StudentLocalId != null ? StableHash.Of(StudentLocalId) : 0);
                hashCode = (hashCode * 397) ^ (LocalCourseCode != null ? StableHash.Of(LocalCourseCode) : 0);
                hashCode = (hashCode * 397) ^ (LocalSectionCode != null ? StableHash.Of(LocalSectionCode) : 0);
                hashCode = (hashCode * 397) ^ TermNumber;
                hashCode = (hashCode * 397) ^ (LocalCampusId != null ? StableHash.Of(LocalCampusId) : 0);
                hashCode = (hashCode * 397) ^ (SchoolYear != null ? StableHash.Of(SchoolYear) : 0);
                // SisId comes after RosterHash in column order but is folded last here. Column
                // positions and hash order are independent, so moving a column leaves fingerprints
                // unchanged.
                hashCode = (hashCode * 397) ^ (SisId != null ? StableHash.Of(SisId) : 0);
                return hashCode;
            }
        }
    }
}
