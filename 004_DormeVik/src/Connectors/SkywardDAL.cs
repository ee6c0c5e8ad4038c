/*
 * Rebuilds the SisId keys on the section, course, term and roster tables, and repairs a course and
 * schedule extract by staging it in MySQL work tables. RepairFiles loads the courses through a
 * data adapter and the schedules through batched INSERT text, then runs one course pass and one
 * roster pass for each campus code in qtrs, and reads both tables back. The roster pass joins on
 * the course rows that the course pass just rewrote, so it must run second. The statements use
 * MySQL syntax such as UPDATE IGNORE, CONCAT and AUTO_INCREMENT.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlTypes;

namespace DormeVik.Connectors
{
    class SkywardDAL : DormeVik.Data.DALBase5
    {
        /// <summary>
        /// Runs four UPDATE IGNORE statements in one batch: sections, then courses, then terms,
        /// then active roster rows. Each key joins local codes with underscores, so course code
        /// "M1", section "03", campus "7" and year "24" give the section key "M1_03_7_24". Roster
        /// keys put the student localId first and add the term number. IGNORE makes MySQL skip a
        /// row that would hit an error such as a duplicate key, rather than stopping the statement.
        /// </summary>
        internal void RepairRosters()
        {
            string query = @"UPDATE IGNORE so_sections s
INNER JOIN so_courses c ON c.courseid = s.courseid
INNER JOIN so_ds_campus cmp on cmp.campusid = c.campusid
SET s.SisId = CONCAT(c.localcode, '_', s.localcode, '_', cmp.localid, '_', c.year);

UPDATE IGNORE so_courses c
INNER JOIN so_ds_campus cmp on cmp.campusid = c.campusid
SET c.SisId = CONCAT(c.localcode, '_', cmp.localid, '_', c.year);

UPDATE IGNORE so_terms t
INNER JOIN so_sections s ON s.sectionid = t.sectionId
INNER JOIN so_courses c ON c.courseid = s.courseid
INNER JOIN so_ds_campus cmp on cmp.campusid = c.campusid
SET t.SisId = CONCAT(c.localcode, '_', s.localcode, '_', cmp.localid, '_', c.year, '_', t.termnumber);

UPDATE IGNORE so_roster r
INNER JOIN so_terms t ON t.termid = r.termId
INNER JOIN so_students stu ON stu.studentId = r.studentId
INNER JOIN so_sections s ON s.sectionid = t.sectionId
INNER JOIN so_courses c ON c.courseid = s.courseid
INNER JOIN so_ds_campus cmp on cmp.campusid = c.campusid
SET r.SisId = CONCAT(stu.localId, '_', c.localcode, '_', s.localcode, '_', cmp.localid, '_', c.year, '_', t.termnumber), r.currenthash = 0
WHERE r.active = 1;";

            this.ExecuteCommand(query);
        }

        /// <summary>
        /// Doubles each backslash and single quote so the value can sit inside a '...' literal, for
        /// example O'Neil\ becomes O''Neil\\. A null input returns null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            if (value == null) return null;
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// ds.Tables[0] holds course rows with seven, eight or nine filled columns, and
        /// ds.Tables[1] holds schedule rows whose first six columns are strings. Each entry in qtrs
        /// is matched against the campus column. The result is a new DataSet whose first table
        /// holds courses and whose second holds schedules.
        /// </summary>
        internal DataSet RepairFiles(DataSet ds, string[] qtrs)
        {
            StringBuilder sql = new StringBuilder();

            // Staged course columns in order are cstId, teacherid, courseTitle, courseNumber,
            // sectionNumber, termNumber, period, campus, yr and termType. The slot copies below
            // depend on this order.
            sql.Append("DROP TABLE IF EXISTS tmp_skyward_crs; CREATE TABLE tmp_skyward_crs ( cstId int PRIMARY KEY AUTO_INCREMENT, ");
            sql.Append("teacherid varchar(50), courseTitle varchar(250), courseNumber  varchar(20),");
            sql.Append("sectionNumber varchar(10), termNumber varchar(3), period varchar(5), ");
            sql.Append("campus varchar(5), yr varchar(4), termType varchar(1) ) TYPE=InnoDB;");
            sql.Append("DROP TABLE IF EXISTS tmp_skyward_sch; CREATE TABLE tmp_skyward_sch ( rstId int PRIMARY KEY AUTO_INCREMENT, ");
            sql.Append("studentid varchar(50), courseNumber varchar(20), sectionNumber varchar(10), ");
            sql.Append("termNumber varchar(3), campus varchar(5), yr varchar(4) ) TYPE=InnoDB;");

            ExecuteCommand(sql.ToString(), cn);

            Console.WriteLine("Importing Courses for Repair...");
            sql.Length = 0;
            sql.Append("SELECT * FROM tmp_skyward_crs;");
            // Filling from the newly created, empty table gives tds that column layout with no
            // rows in it.
            IDataAdapter ida = CreateAdapter(CreateCommand(sql.ToString(), cn));
            MakeDataAdapterUpdatable(ida);
            DataSet tds = new DataSet();
            ida.Fill(tds);

            int cnt = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DataRow ndr = tds.Tables[0].NewRow();
                // With an AUTO_INCREMENT column, MySQL assigns the next id when 0 is inserted,
                // unless the server runs in NO_AUTO_VALUE_ON_ZERO mode.
                ndr[0] = 0;
                // Which trailing column is non-null picks the layout. A full row copies source
                // columns 0 to 8 straight into slots 1 to 9.
                if (dr[8] != DBNull.Value)
                {
                    for (int j = 0; j < 9; j++)
                    {
                        ndr[j + 1] = dr[j];
                    }
                }
                else if (dr[7] != DBNull.Value)
                {
                    // An eight-column row has no teacher id, so slot 1 is set to an empty string
                    // and copying starts at slot 2: source columns 0 to 7 fill slots 2 to 9.
                    ndr[1] = "";
                    int shift = 2;
                    for (int j = 0; j < 8; j++)
                    {
                        ndr[j + shift] = dr[j];
                    }
                }
                else if (dr[6] != DBNull.Value)
                {
                    // A seven-column row has no teacher id and no period. Source columns 0 to 3 go
                    // to slots 2 to 5; once j is 3 the shift rises to 3, so columns 4 to 6 go to
                    // slots 7 to 9.
                    ndr[1] = "";
                    ndr[6] = "";
                    int shift = 2;
                    for (int j = 0; j < 7; j++)
                    {
                        ndr[j + shift] = dr[j];
                        if (j == 3) shift++;
                    }
                }
                tds.Tables[0].Rows.Add(ndr);
                cnt++;
            }

            cn.Open();
            ida.Update(tds);
            cn.Close();

            Console.WriteLine("Importing Rosters for Repair...");
            sql.Length = 0;
            // Builds one multi-row INSERT. Every value is quoted and escaped, and a null becomes
            // ''. A non-string column throws on the (string) cast.
            foreach (DataRow dr in ds.Tables[1].Rows)
            {
                if (sql.Length == 0)
                {
                    sql.Append("INSERT INTO tmp_skyward_sch (studentId, courseNumber, sectionNUmber, termNumber, campus, yr) VALUES ");
                }

                sql.Append("(");
                for (int j = 0; j < 6; j++)
                {
                    sql.Append("'");
                    if (dr[j] != DBNull.Value) sql.Append(EscapeSql((string)dr[j]));
                    sql.Append("',");
                }
                // Drops the comma after the last value so the tuple closes cleanly. The comma left
                // after each tuple is removed the same way before the batch is sent.
                sql.Length--;
                sql.Append("),");

                // Sends the batch once the text passes 70000 characters, which keeps each
                // statement bounded.
                if (sql.Length > 70000)
                {
                    sql.Length--;
                    sql.Append(";");
                    ExecuteCommand(sql.ToString());
                    sql.Length = 0;
                }
            }
            // Sends the rest; nothing runs if Tables[1] had no rows.
            if (sql.Length > 0)
            {
                sql.Length--;
                sql.Append(";");
                ExecuteCommand(sql.ToString());
                sql.Length = 0;
            }

            foreach (string q in qtrs)
            {
                Console.WriteLine("Repairing Courses for Campus " + q + "...");

                // Work table crs2 loses cstId, so its nine columns line up with the INSERT list at
                // the end. termType 0 courses never seen with term 2 and without "sem" in the
                // title become terms 1 to 4. Other termType 0 rows are not carried over. termType
                // 1 courses not already in crs2 become terms 1 and 2, and termType 2 courses
                // become terms 3 and 4. termType 3 rows are copied unchanged, and then the campus
                // rows in tmp_skyward_crs are replaced.
                string cmd = @"DROP TABLE IF EXISTS tmp_skyward_crs2;
                create table tmp_skyward_crs2 LIKE tmp_skyward_crs;
                alter table tmp_skyward_crs2 drop column cstId;
                INSERT INTO tmp_skyward_crs2 
                (SELECT teacherId, courseTitle, courseNumber, sectionNumber, '1' As TermNumber, period, campus, yr, '0' AS TermType FROM tmp_skyward_crs WHERE campus = '###' AND termType = 0 AND courseNumber NOT IN
                (SELECT courseNumber FROM tmp_skyward_crs WHERE campus = '###' AND termNumber = 2) AND courseTitle not like ('%sem%'))
                UNION
                (SELECT teacherId, courseTitle, courseNumber, sectionNumber, '2' As TermNumber, period, campus, yr, '0' AS TermType FROM tmp_skyward_crs WHERE campus = '###' AND termType = 0 AND courseNumber NOT IN
                (SELECT courseNumber FROM tmp_skyward_crs WHERE campus = '###' AND termNumber = 2) AND courseTitle not like ('%sem%'))
                UNION
                (SELECT teacherId, courseTitle, courseNumber, sectionNumber, '3' As TermNumber, period, campus, yr, '0' AS TermType FROM tmp_skyward_crs WHERE campus = '###' AND termType = 0 AND courseNumber NOT IN
                (SELECT courseNumber FROM tmp_skyward_crs WHERE campus = '###' AND termNumber = 2) AND courseTitle not like ('%sem%'))
                UNION
                (SELECT teacherId, courseTitle, courseNumber, sectionNumber, '4' As TermNumber, period, campus, yr, '0' AS TermType FROM tmp_skyward_crs WHERE campus = '###' AND termType = 0 AND courseNumber NOT IN
                (SELECT courseNumber FROM tmp_skyward_crs WHERE campus = '###' AND termNumber = 2) AND courseTitle not like ('%sem%'))
                ORDER BY courseNumber, sectionNumber, termNumber;

                INSERT INTO tmp_skyward_crs2 
                (SELECT teacherId, courseTitle, courseNumber, sectionNumber, '1' As TermNumber, period, campus, yr, '1' AS TermType FROM tmp_skyward_crs WHERE campus = '###' AND termType = 1 AND courseNumber NOT IN
                (SELECT courseNumber FROM tmp_skyward_crs2 GROUP BY coursenumber))
                UNION
                (SELECT teacherId, courseTitle, courseNumber, sectionNumber, '2' As TermNumber, period, campus, yr, '1' AS TermType FROM tmp_skyward_crs WHERE campus = '###' AND termType = 1 AND courseNumber NOT IN
                (SELECT courseNumber FROM tmp_skyward_crs2 GROUP BY coursenumber))
                UNION
                (SELECT teacherId, courseTitle, courseNumber, sectionNumber, '3' As TermNumber, period, campus, yr, '2' AS TermType FROM tmp_skyward_crs WHERE campus = '###' AND termType = 2 AND courseNumber NOT IN
                (SELECT courseNumber FROM tmp_skyward_crs2 GROUP BY coursenumber))
                UNION
                (SELECT teacherId, courseTitle, courseNumber, sectionNumber, '4' As TermNumber, period, campus, yr, '2' AS TermType FROM tmp_skyward_crs WHERE campus = '###' AND termType = 2 AND courseNumber NOT IN
                (SELECT courseNumber FROM tmp_skyward_crs2 GROUP BY coursenumber))
                ORDER BY courseNumber, sectionNumber, termNumber;

                INSERT INTO tmp_skyward_crs2 
                (SELECT teacherId, courseTitle, courseNumber, sectionNumber, termNumber, period, campus, yr, termType 
                FROM tmp_skyward_crs WHERE campus = '###' and termType = 3);

                DELETE FROM tmp_skyward_crs WHERE campus = '###';

                INSERT INTO tmp_skyward_crs (teacherId, courseTitle, courseNumber, sectionNumber, termNumber, period, campus, yr, termType) (SELECT * FROM tmp_skyward_crs2);";

                // Each "###" in the script becomes the escaped campus code.
                ExecuteCommand(cmd.Replace("###", EscapeSql(q)));


                Console.WriteLine("Repairing Rosters for Campus " + q + "...");

                // A schedule row for a course with termType below 3 joins every expanded term row
                // of its course and section. One student row for a course spread over four terms
                // therefore becomes four rows. termType 3 rows must match on term as well.
                string cmd2 = @"DROP TABLE IF EXISTS tmp_skyward_sch2;
                create table tmp_skyward_sch2 LIKE tmp_skyward_sch;
                alter table tmp_skyward_sch2 drop column rstId;

                INSERT INTO tmp_skyward_sch2
                (SELECT s.studentId, s.courseNumber, s.sectionNumber, c.termNumber, s.campus, s.yr FROM tmp_skyward_sch s
                INNER JOIN tmp_skyward_crs c ON c.courseNumber = s.courseNumber AND c.sectionNumber = s.sectionNumber
                WHERE s.campus = '###' AND c.termType < 3);

                INSERT INTO tmp_skyward_sch2
                (SELECT s.studentId, s.courseNumber, s.sectionNumber, c.termNumber, s.campus, s.yr FROM tmp_skyward_sch s
                INNER JOIN tmp_skyward_crs c ON c.courseNumber = s.courseNumber
                AND c.sectionNumber = s.sectionNumber
                AND c.termNumber = s.termNumber
                WHERE s.campus = '###' AND c.termType = 3);

                DELETE FROM tmp_skyward_sch WHERE campus = '###';

                INSERT INTO tmp_skyward_sch (studentId, courseNumber, sectionNUmber, termNumber, campus, yr)
                SELECT * FROM tmp_skyward_sch2;";

                ExecuteCommand(cmd2.Replace("###", EscapeSql(q)));

            }

            // Assigning a new DataSet to ds does not change the caller's reference. The
            // two-statement SELECT fills the first table with courses and the second with
            // schedules.
            ds = new DataSet();
            ida = CreateAdapter(CreateCommand("SELECT teacherId, courseTitle, courseNumber, sectionNumber, termNumber, period, campus, yr, termType FROM tmp_skyward_crs; SELECT studentId, courseNumber, sectionNUmber, termNumber, campus, yr FROM tmp_skyward_sch;", cn));
            ida.Fill(ds);

            return ds;
        }
    }
}
