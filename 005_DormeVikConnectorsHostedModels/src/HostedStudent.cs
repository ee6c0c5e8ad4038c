/*
 * Holds one student's identifying strings, dates, counts and a long run of enum-typed status
 * values. Unlike the other row types, it has no CsvHelper attributes. Equals compares every
 * settable property, and GetHashCode folds those same properties in the same order. GetRosterHash
 * repeats that order without ID and hashes strings by StableHash. RosterHash is recomputed from
 * the current values each time it is read.
 */
using System;
using DormeVik.Model;

namespace DormeVik.Connectors.Hosted.Models
{
    public class HostedStudent
    {
        public string LocalId { get; set; }
        public string StateId { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Suffix { get; set; }
        public Gender Gender { get; set; }
        public Ethnicity Ethnicity { get; set; }
        /// <summary>
        /// DateTime equality compares ticks only and ignores Kind, so a UTC and a local value with
        /// the same ticks count as equal here.
        /// </summary>
        public DateTime BirthDate { get; set; }
        public GradeLevel GradeLevel { get; set; }
        public string LocalCampusId { get; set; }
        public string AdvisorSisId { get; set; }
        public SpecialEducationStatus SpecialEducation { get; set; }
        public GTStatus GT { get; set; }
        public Section504Status Section504 { get; set; }
        public AtRiskStatus AtRisk { get; set; }
        public BilingualStatus Bilingual { get; set; }
        public ESLStatus ESL { get; set; }
        public CareerTechStatus CareerTech { get; set; }
        public Title1Status Title1 { get; set; }
        public LEPStatus LEP { get; set; }
        public EconomicDisadvantageStatus EconomicDisadvantage { get; set; }
        public InstructionalSetting InstructionalSetting { get; set; }
        public RTIStatus RTI { get; set; }
        public MigrantStatus Migrant { get; set; }
        public HomelessStatus Homeless { get; set; }
        /// <summary>
        /// Folded into both hashes as its raw int value.
        /// </summary>
        public int YearsInUSSchools { get; set; }
        public DateTime EnrollmentDate { get; set; }
        /// <summary>
        /// Has no backing field, so its value follows any later edit to the hashed properties.
        /// </summary>
        public int RosterHash => GetRosterHash();
        public string SisId { get; set; }
        /// <summary>
        /// Compared by Equals and folded into GetHashCode, but absent from GetRosterHash, so two
        /// students differing only in ID share a fingerprint.
        /// </summary>
        public int ID { get; set; }

        protected bool Equals(HostedStudent other)
        {
            // String comparisons are ordinal and null-tolerant, dates compare by ticks, and enums
            // compare by value. A property added to the class must be added here and in both hash
            // methods, or equal objects could hash differently.
            return string.Equals(LocalId, other.LocalId) && string.Equals(StateId, other.StateId) && string.Equals(FirstName, other.FirstName) && string.Equals(MiddleName, other.MiddleName) && string.Equals(LastName, other.LastName) && string.Equals(Suffix, other.Suffix) && Gender == other.Gender && Ethnicity == other.Ethnicity && BirthDate.Equals(other.BirthDate) && GradeLevel == other.GradeLevel && string.Equals(LocalCampusId, other.LocalCampusId) && string.Equals(AdvisorSisId, other.AdvisorSisId) && SpecialEducation == other.SpecialEducation && GT == other.GT && Section504 == other.Section504 && AtRisk == other.AtRisk && Bilingual == other.Bilingual && ESL == other.ESL && CareerTech == other.CareerTech && Title1 == other.Title1 && LEP == other.LEP && EconomicDisadvantage == other.EconomicDisadvantage && InstructionalSetting == other.InstructionalSetting && RTI == other.RTI && Migrant == other.Migrant && Homeless == other.Homeless && YearsInUSSchools == other.YearsInUSSchools && EnrollmentDate.Equals(other.EnrollmentDate) && string.Equals(SisId, other.SisId) && ID == other.ID;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means a derived instance never equals a base one.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((HostedStudent) obj);
        }

        /// <summary>
        /// Uses the same order as Equals. String parts come from string.GetHashCode, which on .NET
        /// Core varies between processes, so the result holds only within one run. Mutating a
        /// student while it serves as a key leaves it under its old hash.
        /// </summary>
        public override int GetHashCode()
        {
            // Overflow wraps instead of throwing, even under overflow checking.
            unchecked
            {
                var hashCode = (LocalId != null ? LocalId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (StateId != null ? StateId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FirstName != null ? FirstName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (MiddleName != null ? MiddleName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LastName != null ? LastName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Suffix != null ? Suffix.GetHashCode() : 0);
                // Enums contribute their numeric value, so renumbering an enum member changes the
                // hashes of every student holding it.
                hashCode = (hashCode * 397) ^ (int) Gender;
                hashCode = (hashCode * 397) ^ (int) Ethnicity;
                // DateTime.GetHashCode comes from the tick count and ignores Kind, which keeps it
                // consistent with the tick-based equality above.
                hashCode = (hashCode * 397) ^ BirthDate.GetHashCode();
                hashCode = (hashCode * 397) ^ (int) GradeLevel;
                hashCode = (hashCode * 397) ^ (LocalCampusId != null ? LocalCampusId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AdvisorSisId != null ? AdvisorSisId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int) SpecialEducation;
                hashCode = (hashCode * 397) ^ (int) GT;
                hashCode = (hashCode * 397) ^ (int) Section504;
                hashCode = (hashCode * 397) ^ (int) AtRisk;
                hashCode = (hashCode * 397) ^ (int) Bilingual;
                hashCode = (hashCode * 397) ^ (int) ESL;
                hashCode = (hashCode * 397) ^ (int) CareerTech;
                hashCode = (hashCode * 397) ^ (int) Title1;
                hashCode = (hashCode * 397) ^ (int) LEP;
                hashCode = (hashCode * 397) ^ (int) EconomicDisadvantage;
                hashCode = (hashCode * 397) ^ (int) InstructionalSetting;
                hashCode = (hashCode * 397) ^ (int) RTI;
                hashCode = (hashCode * 397) ^ (int) Migrant;
                hashCode = (hashCode * 397) ^ (int) Homeless;
                hashCode = (hashCode * 397) ^ YearsInUSSchools;
                hashCode = (hashCode * 397) ^ EnrollmentDate.GetHashCode();
                hashCode = (hashCode * 397) ^ (SisId != null ? SisId.GetHashCode() : 0);
                // ID is the only step not mirrored in GetRosterHash.
                hashCode = (hashCode * 397) ^ ID;
                return hashCode;
            }
        }

        /// <summary>
        /// Content fingerprint: every GetHashCode step except the final ID step, with strings hashed
        /// by StableHash so that the written value is the same in every run. Reordering the steps
        /// changes every stored fingerprint.
        /// </summary>
        public int GetRosterHash()
        {
            // The wraparound matters most here, since more than two dozen multiplications by 397
            // overflow quickly.
            unchecked
            {
                var rosterHash = (LocalId != null ? StableHash.Of(LocalId) : 0);
                rosterHash = (rosterHash * 397) ^ (StateId != null ? StableHash.Of(StateId) : 0);
                rosterHash = (rosterHash * 397) ^ (FirstName != null ? StableHash.Of(FirstName) : 0);
                rosterHash = (rosterHash * 397) ^ (MiddleName != null ? StableHash.Of(MiddleName) : 0);
                rosterHash = (rosterHash * 397) ^ (LastName != null ? StableHash.Of(LastName) : 0);
                rosterHash = (rosterHash * 397) ^ (Suffix != null ? StableHash.Of(Suffix) : 0);
                // The fingerprint depends on each enum's numeric value. Renumbering a member
                // changes the stored fingerprints of records that use it.
                rosterHash = (rosterHash * 397) ^ (int) Gender;
                rosterHash = (rosterHash * 397) ^ (int) Ethnicity;
                // DateTime hashes derive from ticks rather than a per-process seed, so these steps
                // need no StableHash.
                rosterHash = (rosterHash * 397) ^ BirthDate.GetHashCode();
                rosterHash = (rosterHash * 397) ^ (int) GradeLevel;
                rosterHash = (rosterHash * 397) ^ (LocalCampusId != null ? StableHash.Of(LocalCampusId) : 0);
                rosterHash = (rosterHash * 397) ^ (AdvisorSisId != null ? StableHash.Of(AdvisorSisId) : 0);
                rosterHash = (rosterHash * 397) ^ (int) SpecialEducation;
                rosterHash = (rosterHash * 397) ^ (int) GT;
                rosterHash = (rosterHash * 397) ^ (int) Section504;
                rosterHash = (rosterHash * 397) ^ (int) AtRisk;
                rosterHash = (rosterHash * 397) ^ (int) Bilingual;
                rosterHash = (rosterHash * 397) ^ (int) ESL;
                rosterHash = (rosterHash * 397) ^ (int) CareerTech;
                rosterHash = (rosterHash * 397) ^ (int) Title1;
                rosterHash = (rosterHash * 397) ^ (int) LEP;
                rosterHash = (rosterHash * 397) ^ (int) EconomicDisadvantage;
                rosterHash = (rosterHash * 397) ^ (int) InstructionalSetting;
                rosterHash = (rosterHash * 397) ^ (int) RTI;
                rosterHash = (rosterHash * 397) ^ (int) Migrant;
                rosterHash = (rosterHash * 397) ^ (int) Homeless;
                // Example: with every string null and every enum and date at its default, the
                // value is 0 up to here. YearsInUSSchools 3 gives 3, the default EnrollmentDate
                // gives 1191, and a null SisId gives 472827.
                rosterHash = (rosterHash * 397) ^ YearsInUSSchools;
                rosterHash = (rosterHash * 397) ^ EnrollmentDate.GetHashCode();
                rosterHash = (rosterHash * 397) ^ (SisId != null ? StableHash.Of(SisId) : 0);
                return rosterHash;
            }
        }
    }
}
