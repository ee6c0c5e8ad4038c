/*
 * Maps a seven-column CSV row through CsvHelper Index attributes. Equals and GetHashCode cover the
 * six settable properties, ID included. RosterHash, recomputed on each read and written at column
 * 4 between LastName and SisId, covers only the five strings.
 */
using System;
using CsvHelper.Configuration.Attributes;

namespace DormeVik.Connectors.Hosted.Models
{
    public class HostedStaff
    {
        [Index(0)]
        public string LocalId { get; set; }
        [Index(1)]
        public string StateId { get; set; }
        [Index(2)]
        public string FirstName { get; set; }
        [Index(3)]
        public string LastName { get; set; }
        /// <summary>
        /// Has no backing field. Editing any of the five strings changes it, while editing ID does
        /// not.
        /// </summary>
        [Index(4)]
        public int RosterHash => GetRosterHash();
        [Index(5)]
        public string SisId { get; set; }
        [Index(6)]
        public int ID { get; set; }

        /// <summary>
        /// Ordinal, null-tolerant string comparisons plus ID. A new property belongs both here and
        /// in GetHashCode.
        /// </summary>
        protected bool Equals(HostedStaff other)
        {
            return string.Equals(LocalId, other.LocalId) && string.Equals(StateId, other.StateId) && string.Equals(FirstName, other.FirstName) && string.Equals(LastName, other.LastName) && string.Equals(SisId, other.SisId) && ID == other.ID;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((HostedStaff) obj);
        }

        /// <summary>
        /// Example: with every string null, each step gives 0*397^0 = 0 until the ID step, so ID 5
        /// yields 5. GetRosterHash for the same object returns 0.
        /// </summary>
        public override int GetHashCode()
        {
            // Overflow wraps instead of throwing, whatever the build's overflow checking.
            unchecked
            {
                var hashCode = (LocalId != null ? LocalId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (StateId != null ? StateId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FirstName != null ? FirstName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LastName != null ? LastName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SisId != null ? SisId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ ID;
                return hashCode;
            }
        }

        /// <summary>
        /// Content fingerprint over the five strings in this order, hashed by StableHash so that the
        /// written value is the same in every run, with null adding 0.
        /// </summary>
        public int GetRosterHash()
        {
            unchecked
            {
                var rosterHash = (LocalId != null ? StableHash.Of(LocalId) : 0);
                rosterHash = (rosterHash * 397) ^ (StateId != null ? StableHash.Of(StateId) : 0);
                rosterHash = (rosterHash * 397) ^ (FirstName != null ? StableHash.Of(FirstName) : 0);
                rosterHash = (rosterHash * 397) ^ (LastName != null ? StableHash.Of(LastName) : 0);
                // SisId is the last step. Folding in a new field after it changes every existing
                // fingerprint.
                rosterHash = (rosterHash * 397) ^ (SisId != null ? StableHash.Of(SisId) : 0);
                return rosterHash;
            }
        }
    }
}
