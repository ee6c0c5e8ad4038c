/*
 * Turns roster records into the hosted models that a writer sends on, drawing new record ids from
 * the shared context counter as it goes. A converter returns null for a record it will not send,
 * for example one that already carries an id or lacks a required link. Staff and student
 * conversion, and term conversion when the term has no id yet, write the newly drawn id back into
 * the input record. ToHostedCourse takes a term but reads the course and section from the
 * context's LastCourse and LastSection, so those must be set for the term's course and section
 * before it is called. ToHostedRoster resolves its student, term, section and course through
 * context lookups and builds a composite SIS id from their codes.
 */
using DormeVik.Connectors.Hosted.Models;

namespace DormeVik.Roster.Import
{
    public class HostedRosterConverter
    {

        /// <summary>
        /// Shared import state: the id counter, campus and roster lookups, and the last course and
        /// section seen.
        /// </summary>
        readonly ISchemaDataImporterContext _context;
        public HostedRosterConverter(ISchemaDataImporterContext context)
        {
            _context = context;
        }

        #region Convert Methods


        public HostedStaff ToHostedStaff(StaffMember s)
        {
            // A positive StaffId means the staff member already has an id, so nothing is produced.
            // Only a literal empty SisId is rejected; a null one passes this check.
            if (s.StaffId > 0) return null;
            if (s.SisId == string.Empty) return null; 

            var hostedStaff = new HostedStaff();
            // This is a post-increment. With RecordLocation at 40, StaffId becomes 40 and the
            // counter moves to 41, which the next new record receives.
            s.StaffId = _context.RecordLocation++; // increment our resource permanently
            hostedStaff.LocalId = s.LocalStaffId;
            hostedStaff.StateId = s.StateStaffId;
            hostedStaff.FirstName = s.FirstName;
            hostedStaff.LastName = s.LastName;
            hostedStaff.SisId = s.SisId;
            hostedStaff.ID = s.StaffId;
            return hostedStaff;
        }

        public HostedStudent ToHostedStudent(Student s)
        {
            // Students that already hold an id, or have no campus (CampusId 0), are skipped, and
            // the counter is left untouched.
            if(s.StudentId>0) return null;
            if(s.CampusId == 0) return null;
            var hs = new HostedStudent();
            s.StudentId = _context.RecordLocation++; // increment our resource
            hs.LocalId = s.LocalStudentId;
            hs.StateId = s.StateStudentId;
            hs.FirstName = s.FirstName;
            hs.MiddleName = s.MiddleName;
            hs.LastName = s.LastName;
            hs.Suffix = s.Suffix;

            hs.Gender = s.Demographics.Gender;
            hs.Ethnicity = s.Demographics.Ethnicity;
            // .Date drops the time of day from the birth date, and the same is done for the
            // enrollment date below.
            hs.BirthDate = s.Demographics.BirthDate.Date;
            hs.GradeLevel = s.GradeLevel;

            // The campus returned for CampusId is used without a null check.
            hs.LocalCampusId = _context.GetCampusById(s.CampusId).LocalCampusId;
            // An AdvisorId with no staff record looks up a new, empty StaffMember: no advisor.
            hs.AdvisorSisId = _context.LookupRosterItem(s.AdvisorId, "StaffMember").SisId;
            
            hs.SpecialEducation = s.ProgramStatus.SpecialEducation;
            hs.GT = s.ProgramStatus.GT;
            hs.Section504 = s.ProgramStatus.Section504;
            hs.AtRisk = s.ProgramStatus.AtRisk;
            hs.Bilingual = s.ProgramStatus.Bilingual;
            hs.ESL = s.ProgramStatus.ESL;
            hs.CareerTech = s.ProgramStatus.CareerTech;
            hs.Title1 = s.ProgramStatus.Title1;
            hs.LEP = s.ProgramStatus.LEP;
            hs.EconomicDisadvantage = s.ProgramStatus.EconomicDisadvantage;
            hs.InstructionalSetting = s.ProgramStatus.InstructionalSetting;
            hs.RTI = s.ProgramStatus.RTIStatus;
            hs.Migrant = s.ProgramStatus.MigrantStatus;
            hs.Homeless = s.ProgramStatus.HomelessStatus;
            hs.YearsInUSSchools = s.Demographics.YearsInUSSchools;
            hs.EnrollmentDate = s.Demographics.EnrollmentDate.Date;
            hs.SisId = s.SisId;
            hs.ID = s.StudentId;
            return hs;
        }
        

        
        public HostedCourse ToHostedCourse(Term t)
        {
            var course = new HostedCourse();
            var c = _context.LastCourse; // we cannot find this by key until we write it
            // Checks run on course, then section, then term. Any failure returns null before a
            // term id is drawn, so the counter advances only for a term that will be written.
            if (c.CampusId == 0) return null;                        

            var s = _context.LastSection; // ditto cannot get by key until written
            if (s.CourseId == 0) return null; // not portable without course
            if (s.StaffId == 0) return null; // not portable without teacher 

            if (t.SectionId == 0) return null; // not portable without section association
            // A term that already has an id keeps it; only a zero TermId draws from the counter.
            if (t.TermId == 0) t.TermId = _context.RecordLocation++; // increment our resource and set it
             
            string localCampusId = _context.GetCampusById(c.CampusId).LocalCampusId;
            // StaffId on the hosted course holds the teacher's SIS id text, not the numeric staff
            // key.
            course.StaffId = _context.LookupRosterItem(s.StaffId, "StaffMember").SisId;
            course.CourseTitle = c.CourseTitle;
            course.LocalCourseCode = c.LocalCourseCode;
            course.SectionLocalCode = s.LocalCode;
            course.TermNumber = t.TermNumber;
            course.Period = s.PeriodStart;
            course.LocalCampusId = localCampusId;
            course.SchoolYear = c.SchoolYearId.ToString();
            course.CourseType = c.TermType;

            // the advisor has no id yet, so it can only be looked up
            course.AdvisorStaffId = _context.LookupRosterItem(s.AdvisorId, "StaffMember").SisId;

            course.CourseId = c.CourseId;
            course.SectionId = s.SectionId;
            course.TermId = t.TermId;
                        
            // localCampusId is the campus stamp
            string courseSisId = string.Format("{0}_{1}_{2}", c.LocalCourseCode, localCampusId, c.SchoolYearId).ToUpper();
            // Course and section ids are upper-cased. For example, code "alg1", section "03",
            // campus "041" and school year id 7 give "ALG1_041_7" and "ALG1_03_041_7".
            string sectionSisId = string.Format("{0}_{1}_{2}_{3}", c.LocalCourseCode, s.LocalCode, localCampusId, c.SchoolYearId).ToUpper();
            // The term number is appended to the section SIS id with no separator. Example:
            // "ALG1_03_041_2024" and term 2 give "ALG1_03_041_20242".
            string termSisId = string.Format("{0}{1}", sectionSisId, t.TermNumber).ToUpper();
            course.CourseSisId = courseSisId;
            course.SectionSisId = sectionSisId;
            course.TermSisId = termSisId;
            return course;                
        }


        public HostedRoster ToHostedRoster(RosterEntry r)
        {
            // we arent assigned a term/selection unless we have a tid...
            if (r.StudentId == 0 || r.TermId == 0) return null;
            var h = new HostedRoster();
            

            // Each lookup is cast with as, so an item of another type becomes null and the next
            // property access throws. Section and course are found through the term, not through
            // the entry.
            var s = _context.LookupRosterItem(r.StudentId, "Student") as Student ;
            var t = _context.LookupRosterItem(r.TermId, "Term") as Term;
            var g = _context.LookupRosterItem(t.SectionId, "Section") as Section;
            var c = _context.LookupRosterItem(t.CourseId, "Course") as Course;
            string localcampusid= _context.GetCampusById(c.CampusId).LocalCampusId;

            h.StudentLocalId = s.LocalStudentId;
            h.LocalCourseCode = c.LocalCourseCode;
            h.LocalSectionCode = g.LocalCode;
            h.TermNumber = t.TermNumber;
            h.LocalCampusId = localcampusid;
            h.SchoolYear = c.SchoolYearId.ToString();

            h.StudentId = r.StudentId;
            h.TermId = r.TermId;

            // Campus and school year are joined with no separator, and this id is not upper-cased.
            // For example, student "S100", course "ALG1", section "03", term 2, campus "041" and
            // year id 7 give "S100_ALG1_03_2_0417".
            h.SisId = string.Format("{0}_{1}_{2}_{3}_{4}{5}"
				,s.LocalStudentId // local student id
				,c.LocalCourseCode // course code 
				,g.LocalCode // section code
				,t.TermNumber // term number 
				,localcampusid // local campus
				,c.SchoolYearId); // school year
            return h;
        }
        #endregion

    }
}
