/*
 * Rebuilds the SisId columns of sections, courses, terms and active roster rows in one batched SQL
 * command run through ExecuteCommand. Each SisId is an underscore-joined composite of local codes,
 * the campus local id and the course year.
 */
using System.Data;
using DormeVik.Data;

namespace DormeVik.Connectors
{
    public class Chancery2DAL : DALBase5
    {
        /// <summary>
        /// Each statement builds its value from local columns rather than from another table's
        /// SisId, so the order of the statements does not matter. For example, course C, section S,
        /// campus P, year Y and term 1 give a term SisId of C_S_P_Y1.
        /// </summary>
        internal void RepairRosters()
        {
            //use campus abbreviation for campus ids
            //use academic year for termid year
            string sqlCommand = @"UPDATE so_sections s
INNER JOIN so_courses c ON c.courseid = s.courseid
INNER JOIN so_ds_campus cmp on cmp.campusid = c.campusid
SET s.SisId = CONCAT(c.localcode, '_', s.localcode, '_', cmp.localid, '_', c.year);

UPDATE so_courses c
INNER JOIN so_ds_campus cmp on cmp.campusid = c.campusid
SET c.SisId = CONCAT(c.localcode, '_', cmp.localid, '_', c.year);

UPDATE so_terms t
INNER JOIN so_sections s ON s.sectionid = t.sectionId
INNER JOIN so_courses c ON c.courseid = s.courseid
INNER JOIN so_ds_campus cmp on cmp.campusid = c.campusid
SET t.SisId = CONCAT(c.localcode, '_', s.localcode, '_', cmp.localid, '_', c.year, t.termnumber);

UPDATE so_roster r
INNER JOIN so_terms t ON t.termid = r.termId
INNER JOIN so_students stu ON stu.studentId = r.studentId
INNER JOIN so_sections s ON s.sectionid = t.sectionId
INNER JOIN so_courses c ON c.courseid = s.courseid
INNER JOIN so_ds_campus cmp on cmp.campusid = c.campusid
SET r.SisId = CONCAT(stu.localId, '_', c.localcode, '_', s.localcode, '_', cmp.localid, '_', c.year, t.termnumber)
WHERE r.active = 1;";
            ExecuteCommand(sqlCommand);
        }
    }
}
