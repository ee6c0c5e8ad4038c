using System;
using DormeVik.Model;


namespace DormeVik.Roster
{
	/// <summary>
	/// Summary description for TblCourse.
	/// </summary>
	[Serializable] 
	public class Course : IDataSynchronized
	{
        /// <summary>
        /// Left internal so other roster classes in this assembly can set the campus id directly,
        /// skipping the setter that drops the cached Campus.
        /// </summary>
        internal int m_campusid;
        int m_systemid= new int() ;
		string m_coursetitle;
        /// <summary>
        /// Null here means "not built yet"; UniqueTitle fills it on first read and keeps that value
        /// until CourseTitle or LocalCourseCode is set.
        /// </summary>
        string m_uniquetitle = null;
        Subject m_subjectarea = Subject.Unknown;
        int m_credit = new int();
        string m_statecoursecode;
        string m_localcoursecode;
        string m_sisid = string.Empty;
        int m_schoolyear = new int();
        CourseType m_termtype ;
        Campus m_campus;
        int m_importerid;
        /// <summary>
        /// Never assigned in this class, so ActiveStatus returns null unless code elsewhere in the
        /// assembly sets it.
        /// </summary>
        internal ActiveStatus m_act;

        #region Constructors
        public Course()
        {
            //Nothing special
        }

        public Course(int courseId)
		{
            m_systemid = courseId;
		}
        #endregion //Constructor
        

        #region Public Properties

        /// <summary>
        /// The Course Id for this class
        /// </summary>
        public int CourseId
        {
            get
            {
                return m_systemid;
            }

            set
            {
                m_systemid = value;
            }
        }

        /// <summary>
        /// The Course Title
        /// </summary>
		public string CourseTitle
		{
            get
            {
                return m_coursetitle;
            }

            set
            {
                m_coursetitle = value;
                m_uniquetitle = null;
            }
		}


        /// <summary>
        /// Return the concatenation of Local Course Number and Course Title
        /// </summary>
		public string UniqueTitle
		{
            get
            {
                // Built on first read and cached until LocalCourseCode or CourseTitle changes. With
                // code "ALG1" and title "Algebra I" the value is "ALG1-Algebra I".
                if (m_uniquetitle == null)
                    m_uniquetitle = LocalCourseCode + "-" + CourseTitle;
                return m_uniquetitle;
            }//end get
		}

        /// <summary>
        /// The subject area of the course
        /// </summary>
        public Subject SubjectArea
        {
            get
            {
                return m_subjectarea;
            }//end get

            set
            {
                m_subjectarea = value;
            }//end set
        }

        /// <summary>
        /// The credit awarded for the course
        /// </summary>
        public Int32 Credit
        {
            get
            {
                return m_credit;
            }

            set
            {
                m_credit = value;
            }
        }

        /// <summary>
        /// The StateCourseCode
        /// </summary>
        public string StateCourseCode
        {
            get
            {
                return m_statecoursecode;

            }

            set
            {
                m_statecoursecode = value;
            }
        }//End StateCourseCode

        /// <summary>
        /// The LocalCourse Code
        /// </summary>
        public string LocalCourseCode
        {
            get
            {
                return m_localcoursecode;

            }

            set
            {
                m_localcoursecode = value;
                m_uniquetitle = null;
            }
        }//End LocalCourseCode


        /// <summary>
        /// The SIS Id that has been defined for this course
        /// </summary>
        public string SisId
        {
            get
            {
                return m_sisid;
            }//end get
            
            set
            {
                m_sisid = value;
            }//end set
        }

        /// <summary>
        /// The SchoolYearId for the section
        /// </summary>
        public int SchoolYearId
        {
            get
            {
                return m_schoolyear;
            }

            set
            {
                m_schoolyear = value;
            }
        }//end property

        /// <summary>
        /// The Term the section is scheduled to run
        /// </summary>
        public CourseType TermType
        {
            get
            {
                return m_termtype ;
            }//end get

            set
            {
                m_termtype =value;
            }//end set
        }

        /// <summary>
        /// The ID of the campus this section is assocaiated with, The selection no a campus can be ran by the user 
        /// </summary>
        public int CampusId
        {
            get
            {
                return m_campusid;
            }
            // Drops the cached Campus so the next read of Campus rebuilds it from the new id.
            set
            {
                m_campusid = value;
                m_campus = null;
            }
        }
        /// <summary>
        /// The campus the section is assocatedw ith in the district structure
        /// </summary>
        public Campus Campus
        {
            get
            {
                // Built lazily from m_campusid; with no id set, this builds a Campus for id 0.
                if (m_campus == null)
                {
                    m_campus = new Campus(m_campusid);
                }
                return m_campus;
            }
            // A null value throws here, because CampusId is read from it.
            set
            {
                m_campus = value;
                m_campusid = value.CampusId;
            }
        }//end Campus Object

		#endregion

        #region IDataSynchronized Members

        string IDataSynchronized.ObjectClass
        {
            get { return "Course"; }
        }

        int IDataSynchronized.ObjectId
        {
            get { return CourseId; }
        }

        int IDataSynchronized.ImporterId
        {
            get
            {
                return m_importerid;
            }
            set
            {
                m_importerid = value;
            }
        }

        /// <summary>
        /// Empty; importing a course does no work here.
        /// </summary>
        void IDataSynchronized.StartImport(int syncMethod)
        {

        }

        #endregion
        /// <summary>
        /// The Active Status for the section
        /// </summary>
        public ActiveStatus ActiveStatus
        {
            get
            {
                return m_act;
            }
        }//end property

        /// <summary>
        /// Update this CourseSection to the DormeVik database
        /// </summary>
        public virtual void Update()
        {

        }//end method

        /// <summary>
        /// Delete this section from the database
        /// </summary>
        public virtual void Delete()
        {
        }//end method


        /// <summary>
        /// Activate this course
        /// </summary>
        public void Activate()
        {
            
        }//end method

        /// <summary>
        /// Deactivate this course
        /// </summary>
        public void Deactivate()
        {

        }//end method

        /// <summary>
        /// Reload Static hashes from the DataBase
        /// </summary>
        public static void ResetHashes()
        {
        }
  
        #region Campus Helper Methods

        //Get For Campus
        public string CampusName
        {
            get
            {
                return this.Campus.Name;
            }//end get

        }//end property

        /// <summary>
        /// Compares case-insensitively by campus name; throws if either campus name is null, and b
        /// must not be null.
        /// </summary>
        public int CompareToByCampusName(Course b)
        {
            return this.Campus.Name.ToLower().CompareTo(b.Campus.Name.ToLower());
        }//end method
        #endregion
    }//End Class
}//End Namespace
