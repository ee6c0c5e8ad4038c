/*
 * Receives imported roster objects by kind: staff, students, courses, sections, terms, roster
 * entries.
 */
namespace DormeVik.Roster.Import
{
    public interface IRosterUpdater
    {
        void UpdateStaff(StaffMember s);
        void UpdateStudent(Student s);
        void UpdateCourse(Course c);
        void UpdateSection(Section s);
        void UpdateTerm(Term t);
        void UpdateRosterEntry(RosterEntry r);
    }

}
