using System;
using System.Xml;
using System.Data;
using DormeVik.Model;
namespace DormeVik.Roster
{
	/// <summary>
	/// Summary description for Term.
	/// </summary>
	/// 
	[Serializable]
	public class Term : IDataSynchronized
	{
        int m_termid;
        /// <summary>
        /// This id and the other fields are plain values; nothing checks that they are consistent
        /// with each other.
        /// </summary>
        int m_sectionid;
        int m_courseid;
        int m_termnumber;
        /// <summary>
        /// Serialized under the XML attribute name "RosterSisId".
        /// </summary>
        string m_sisid = string.Empty;
        string m_coursetitle = string.Empty;
        string m_localcoursecode = string.Empty;
        string m_localcode = string.Empty;
		CourseType m_termtype ;
		string m_periodstart;
		string m_periodend;
		/// <summary>
		/// Internal because StaffId has no setter; loaders in this assembly set it directly.
		/// </summary>
		internal int m_staffid;
	    Teacher m_teacher;
        int m_importerid;
        /// <summary>
        /// Never set in this class, so ActiveStatus returns null unless a subclass or loader sets
        /// it.
        /// </summary>
        internal ActiveStatus m_act;


        public Term()
	    {
		}//end constructor
        /// <summary>
        /// Constructor for the term class
        /// </summary>
        /// <param name="termId"></param>
		public Term( int termId )
		{
			this.m_termid = termId;
		}//end class

		/// <summary>
		/// This TermId of the current class
		/// </summary>
	    public int TermId
	    {
	        get
	        {
	            return m_termid;
	        }

	        set
	        {
	            m_termid = value;
	        }
	    }//end property
		/// <summary>
		/// The Associated SectionId 
		/// </summary>
		public int SectionId
		{
			get
			{
				return m_sectionid ;
			}//end get

			set
			{
				m_sectionid = value;
			}
		}//end property

        /// <summary>
        /// The Course Id of the course that the section actually belongs to,
        /// in the event that multiple sections are attached to the same
        /// course, but only some of the sections share the course work.
        /// This allows for combined sections to actually look like comingled courses
        /// </summary>
		public int CourseId
		{
			get
			{
				return m_courseid ;
			}

			set
			{
				m_courseid = value;
			}
		}//end property

        /// <summary>
        /// The TermNumber that this course will be running in if it 
        /// is a multi-segmented course (Semester:s 1,2)
        /// </summary>
		public int TermNumber
		{
			get 
			{
				return m_termnumber ;
			}

			set
			{
				m_termnumber = value;
			}
		}//end property

        /// <summary>
        /// A sis Id that has been assigned to this roster entry
        /// </summary>
        [System.Xml.Serialization.XmlAttribute (AttributeName="RosterSisId")]
        public string SisId
        {
            get
            {
                return m_sisid ;
            }

            set
            {
                m_sisid = value;
            }
        }

        /// <summary>
        /// The course title that will appear on all reports 
        /// identifying this section
        /// </summary>
        public string CourseTitle
        {
            get
            {
                return m_coursetitle;
            }//end get

            set
            {
                m_coursetitle = value;
            }//end set

        }//end porper

        /// <summary>
        /// The LocalCourseCode of the course this section 
        /// is responding, will appear on all administration and 
        /// reporting with regards to the roster
        /// </summary>
        public string LocalCourseCode
        {
            get
            {
                return m_localcoursecode;
            }//end get

            set
            {
                m_localcoursecode = value;
            }//end set
        }//end property

        /// <summary>
        /// The LocalCode for the entry of the section
        /// </summary>
        public string LocalCode
        {
            get
            {
                return m_localcode;
            }//end get

            set
            {
                m_localcode = value;
            }//end set
        }//end proeprty
        /// <summary>
        /// The type of terms this section is operating
        /// under
        /// </summary>
        public CourseType TermType
        {
            get
            {
                return m_termtype ;
            }//end get

            set
            {
                m_termtype = value;
            }//end set
        }//end property

        /// <summary>
        /// The Period of the time that a student will be
        /// schedule for this course section
        /// </summary>
        public string PeriodStart
        {
            get
            {
                return m_periodstart;
            }//end get
            
            set
            {
                m_periodstart = value;
            }//end set
        }//end period

       
        /// <summary>
        /// The period that this roster entry ends in
        /// </summary>
        public string PeriodEnd
        {
            get
            {
                return m_periodend;
            }//end get
            
            set
            {
                m_periodend = value;
            }//end set
        }//end property

        /// <summary>
        /// The StaffId that of the teacher authority responding for this
        /// roster entry (Should be the same as the course section 
        /// responsible for the section)
        /// </summary>
        public int StaffId
        {
            get
            {
                return m_staffid ;
            }//end 
        }

        /// <summary>
        /// The Teacher object in thie roster entry. Use this object
        /// to get an object representation of the teacher in the roster.
        /// This is totally useful for matching up the roster teacher with the
        /// coures teacher in processing later on
        /// </summary>
        public Teacher Teacher
        {
            get
            {
                // Built from m_staffid on first read. Setting Teacher does not change StaffId, so
                // the two can differ.
                if (m_teacher == null)
                    m_teacher = new Teacher(m_staffid);
                return m_teacher;
            }//end get

            set
            {
                m_teacher = value;
            }//end set
        }//end get

        #region IDataSynchronized Members

        string IDataSynchronized.ObjectClass
        {
            get { return "Term"; }
        }

        int IDataSynchronized.ObjectId
        {
            get { return TermId; }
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
        public virtual ActiveStatus ActiveStatus
        {
            get
            {
                return m_act;
            }
        }//end property

        public virtual void Update()
        {
        }

        public virtual void Delete()
        {
        }

        public virtual void Activate()
        {
            
        }//end method

        public virtual void Deactivate()
        {
            
        }//end method


        /// <summary>
        /// Empty; subclasses that call it write no columns to the row.
        /// </summary>
        protected void PopulateDataRow(DataRow dr)
        {   
        }//end method

        public static void ResetHashes()
        {
            
        }//end method
	}//end class
}//end namespace
