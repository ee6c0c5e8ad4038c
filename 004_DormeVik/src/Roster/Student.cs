using System;
using System.Runtime.Serialization;
using DormeVik.Model;
using DormeVik.Management;
namespace DormeVik.Roster
{
	/// <summary>
	/// Summary description for Student.
	/// </summary>
	/// 

    [Serializable] 
    public class Student : UserBase,IDataSynchronized
	{
        internal int m_studentid;
        internal int m_campusid;
        Campus m_campus;
        internal int m_advisorid;
        StaffMember m_advisor;
		string m_localstudentid = string.Empty;
        string m_statestudentid = string.Empty;
        string m_sisid = string.Empty;
        GradeLevel m_gradelevel = GradeLevel.Unknown;
        string m_homeroom = string.Empty;
        protected Demographics m_demographics = new Demographics ();
        protected ProgramStatus m_programstatus = new ProgramStatus();
        /// <summary>
        /// Guid.Empty marks a student with no picture.
        /// </summary>
        public Guid m_pictureguid = Guid.Empty;
        internal ActiveStatus m_act = new ActiveStatus();
        /// <summary>
        /// Never assigned in this class, so ActiveStatuses is null unless code elsewhere in the
        /// assembly sets it.
        /// </summary>
        internal ActiveStatuses m_activestatuses;
        int m_importerid;
        public Student()
        {
        }//end constructor
        

        public Student(int studentId)
        {
            this.m_studentid = studentId;
        }//end constructor
        #region Override Methods (Equals, GetHashCode)

        /// <summary>
        /// Equality and hashing rely only on the student id, which matters for dictionary keys and
        /// duplicate checks.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (!(obj is Student))
                return false;
            else
                return this.m_studentid == ((Student)obj).m_studentid;
        }

        /// <summary>
        /// Changing StudentId while the student sits in a hashed collection breaks lookups.
        /// </summary>
        public override int GetHashCode()
        {
            return this.m_studentid;
        }



        #endregion

        /// <summary>
        /// The cached Campus is dropped before serializing so that it is not written out; the
        /// Campus getter rebuilds it from m_campusid afterwards.
        /// </summary>
        [OnSerializing]
        internal void PerpareSerialize(StreamingContext context)
        {
            m_campus = null;
        }

        /////////////////////////////////////////////////////////
        //Public Interface
        /////////////////////////////////////////////////////////
        /// <summary>
        /// This StudentID of the current class
        /// </summary>
        public int StudentId
        {
            get
            {
                return m_studentid;
            }//end set

            set
            {
            	m_studentid = value;
            }
        }//end property
        
        /// <summary>
        /// The grade level code. The implementation should always return
        /// student's membership grade level.
        /// </summary>
        public GradeLevel GradeLevel
        {
            get
            {
                return m_gradelevel;
            }//end set

            set
            {
                m_gradelevel = value;
            }
        }//end property

        /// <summary>
        /// The grade level number ( 1-12 )
        /// </summary>
        public int GradeNumber
        {
            // Returns the raw enum value, so how it maps to grade numbers, including Unknown,
            // depends on how GradeLevel is defined.
            get
            {
                return (int)m_gradelevel;
            }
        }

        /// <summary>
        /// The LocalStudentId assocaited iwth this Student
        /// </summary>
        public string LocalStudentId
        {
            get
            {
                return m_localstudentid;
            }//end get

            set
            {
                m_localstudentid = value;
            }//end set
        }//end property

        /// <summary>
        /// The StateStudentId that the state has assigned to this Student
        /// </summary>
        public string StateStudentId
        {
            get
            {
                return m_statestudentid;
            }//end get

            set
            {
                m_statestudentid = value;
            }//end set
        }//end porperty

        /// <summary>
        /// The SisId assocaited with this Student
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
        }//end property

        
        /// <summary>
        /// The HomeRoom that this student is signed into (if any)
        /// </summary>
        public string HomeRoom
        {
            get
            {
                return m_homeroom ;
            }//end get

            set
            {
                m_homeroom =value;
            }//end get
        }//End Home

        /// <summary>
        /// The ID of the campus this student is assocaiated with
        /// </summary>
        public int CampusId
        {
            get
            {
                return m_campusid;
            }//end get

            set
            {
                m_campusid =value ;
                // Drops the cached Campus so that it matches the new id.
                m_campus = null;
            }//end set
        }
        /// <summary>
        /// A class object representing the campus 
        /// the student attends
        /// </summary>
        public Campus Campus
        {
            get
            {
                if (m_campus == null)
                {
                    m_campus = new Campus(m_campusid); 
                }
                return m_campus;
            }//end get

            set
            {
                m_campus = value;
                // Unlike Course, a null campus is allowed here and resets the id to 0.
                if (value != null)
                    m_campusid = value.CampusId;
                else
                    m_campusid = 0;
            }//end set
        }//end campus object


        /// <summary>
        /// A demographic object representing the important 
        /// types of data a particpant would need to know
        /// </summary>
        public Demographics  Demographics 
        {

            get
            {
                return m_demographics ;
            }//end get

        }//end property

        /// <summary>
        /// The ID of the advisor  assocaited with the Student
        /// </summary>
        public int AdvisorId
        {
            get
            {
                return m_advisorid;
            }

            set
            {
                m_advisorid =value;
                // Drops the cached advisor so that it is rebuilt for the new id.
                m_advisor = null;
            }
        }
        /// <summary>
        /// A class representenation for the advisor 
        /// assigned to this Student
        /// </summary>
        public StaffMember Advisor
        {
            get
            {
                if (m_advisor == null)
                {
                    m_advisor = new StaffMember(m_advisorid);
                }
                return m_advisor ;
            }//end get

            set
            {
                m_advisor = value;
                // A null value throws here, because StaffId is read from it.
                m_advisorid = value.StaffId;
            }//end set
        }

        /// <summary>
        /// Copy the advisor of this student to another student
        /// </summary>
        protected void SetAdvisor( Student s)
        {
            // Set through AdvisorId, which also drops the target's cached advisor object.
            s.AdvisorId = this.m_advisorid;
        }

        /// <summary>
        /// A class phrased ProgramStatus object
        /// </summary>
        public ProgramStatus ProgramStatus
        {
            get
            {
                return m_programstatus;
            }//end get

        }//end property

        /// <summary>
        /// Set the program sttatus object to some value
        /// </summary>
        /// <param name="status">The programs status object</param>
        public void SetProgramStatus(ProgramStatus status)
        {
            // Replaces the reference without copying it, so the caller and this student share the
            // same instance, and null is accepted.
            m_programstatus  = status;
        }

        /// <summary>
        /// The container of active status objects per 
        /// campus designator.
        /// </summary>
        public ActiveStatuses ActiveStatuses
        {
            get
            {
                return m_activestatuses;
            }//end property
        }

        #region IDataSynchronized Members

        string IDataSynchronized.ObjectClass
        {
            get { return "Student" ; }
        }

        int IDataSynchronized.ObjectId
        {
            get { return StudentId; }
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

        void IDataSynchronized.StartImport(int syncMethod)
        {
            
        }

        #endregion
        /// <summary>
        /// A set only command that sets the property of 
        /// the active status
        /// </summary>
        /// <param name="act">An ActiveStatus Object</param>
        protected void SetActiveStatus( ActiveStatus act)
        {
            m_act = act;
        }//End property

        /// <summary>
        /// The ActiveStatus of the student with id
        /// StudentID
        /// </summary>
        public ActiveStatus ActiveStatus
        {
            get
            {
                return m_act ;
            }//end get
        }//end property

        public virtual void Update()
        {
        }//end method


        public virtual void Activate()
        {

        }//end method

        public virtual void Deactivate()
        {

        }//end method

        //Events
        public virtual void Delete()
        {
            
        }//end method

        /// <summary>
        /// Reload Static hashes from the DataBase
        /// </summary>
        public static void ResetHashes()
        {
        }

	}//end class
}//end namespace
