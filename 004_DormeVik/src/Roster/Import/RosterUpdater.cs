using DormeVik.Connectors.Hosted.Models;

namespace DormeVik.Roster.Import
{
    /// <summary>
    /// Passes each record through the converter to the writer; courses and sections are only
    /// cached, and they are written when their term arrives.
    /// </summary>
    public class RosterUpdater : IRosterUpdater
    {
        readonly ISchemaDataImporterContext _context;
        readonly HostedRosterConverter _rosterConverter;
        readonly IRosterWriter _rosterWriter;

        public RosterUpdater(ISchemaDataImporterContext context, IRosterWriter rosterWriter)
        {
            _context = context;
            _rosterWriter = rosterWriter;
            _rosterConverter = new HostedRosterConverter(_context);
        }

        #region IRosterUpdater
        public void UpdateStaff(StaffMember s)
        {
            // we dont have hardkeys so dont reject it
            if (s.StaffId == -1) s.StaffId = 0;
            var staff = _rosterConverter.ToHostedStaff(s);
            // The writer can receive null when the converter skips a record.
            _rosterWriter.WriteStaff(staff);
        }

        public void UpdateStudent(Student s)
        {            
            var student = _rosterConverter.ToHostedStudent(s);
            _rosterWriter.WriteStudent(student);
        }

        //
        // put it on the cache but dont write until the section...
        //
        public void UpdateCourse(Course c)
        {
            // Cached even when no number is assigned, so a term after a course with no campus is
            // skipped by the converter.
            _context.LastCourse = c;
            if (c.CourseId > 0) return; // already have valid key
            if (c.CampusId != 0)
                c.CourseId = _context.RecordLocation++; // put it on the list so section and term can be written
        }

        public void UpdateSection(Section s)
        {
            _context.LastSection = s;
            if (s.SectionId > 0) return;

            // A section gets a number only when it is linked to both a course and a teacher.
            if (s.CourseId != 0 && s.Teacher.StaffId != 0) 
                s.SectionId = _context.RecordLocation++; // it has a link so assign it a key
        }

        public void UpdateTerm(Term t)
        {
            var hc = _rosterConverter.ToHostedCourse(t);
            _rosterWriter.WriteCourse(hc);
        }

        public void UpdateRosterEntry(RosterEntry r)
        {
            var sphere = _rosterConverter.ToHostedRoster(r);
            _rosterWriter.WriteRosterEntry(sphere);
        }
        #endregion

    }
}
