using System;

using DormeVik.Model;
using DormeVik.Management;
namespace DormeVik.Roster
{
	/// <summary>
	/// Summary description for Section.
	/// </summary>
	[Serializable] 
	public class Section : Course,IDataSynchronized
	{
		/// <summary>
		/// Equality and hashing rely only on this id, so two sections with the same SectionId count
		/// as equal in sets and dictionaries.
		/// </summary>
		int m_sectionid;
		int m_staffid;
        Teacher m_teacher;
		int m_advisorid;
        Teacher m_advisor;
		string m_periodstart;
		string m_periodend;
        int m_importerid;
		string m_localcode = string.Empty;
		string m_statecode = string.Empty;
		string m_room = string.Empty;

        public Section()
        {
           
        }//end const

        public Section(int sectionId)
        {
            SectionId = sectionId;
        }//end constructor

        public override bool Equals(object obj)
        {
            // Any object that is not a Section, including null, is never equal.
            if (!(obj is Section))
                return false;
            else
                return this.m_sectionid == ((Section)obj).m_sectionid;
        }

        public override int GetHashCode()
        {
            // Changing SectionId while the section sits in a hash set or dictionary key leaves it
            // unreachable.
            return this.m_sectionid;
        }

        ///////////////////////////////
        //Public Access to data members
        ///////////////////////////////
        /// <summary>
        /// This SectionId for this section
        /// </summary>
        public int SectionId
        {
            get
            {
                return m_sectionid ;
            }//end get

            set
            {
                m_sectionid =value;
            }//end set
        }//end property

        /// <summary>
        /// The LocalCode of this section, 
        /// </summary>
        public string LocalCode
        {
            get
            {
                return m_localcode;
            }
            set
            {
                m_localcode =value;
            }
        }//end property

        /// <summary>
        /// The State Code of this Section
        /// </summary>
        public string StateCode
        {
            get
            {
                return m_statecode;
            }//end get

            set
            {
                m_statecode = value;
            }//end set
        }//end porperty 

        /// <summary>
        /// The ID of  teacher assocaited with the section
        /// </summary>
        public Int32 StaffId
        {
            get
            {
                return m_staffid;
            }

            set
            {
                m_staffid = value;
            }
        }


        /// <summary>
        /// A class representenation for the teacher 
        /// assigned to this section
        /// </summary>
        public Teacher Teacher
        {
            get
            {
                // Lazily built from m_staffid. Changing StaffId afterwards does not rebuild it, so
                // the two can disagree.
                if (m_teacher == null)
                    m_teacher = new Teacher(m_staffid);
                return m_teacher ;
            }//end get

            set
            {
                m_teacher = value;
                // Keeps the id in step with the assigned teacher; a null value throws.
                m_staffid = value.StaffId;
            }//end set
        }
        /// <summary>
        /// The ID of the advisor assigned to this section
        /// </summary>
        public int AdvisorId
        {
            get
            {
                return m_advisorid;
            }

            set
            {
                m_advisorid = value;
            }
        }
        /// <summary>
        /// A class representation for the advisor
        /// assigned to this section
        /// </summary>
        public Teacher Advisor
        {
            get
            {
                // Built from AdvisorId on first read; the Advisor setter does not update
                // AdvisorId.
                if (m_advisor == null)
                    m_advisor = new Teacher(AdvisorId);
                return m_advisor;
            }//end get

            set
            {
                m_advisor = value;
            }//end set
        }
	
        /// <summary>
        /// The Room in this school that the section will be held in
        /// </summary>
        public string Room
        {
            get
            {
                return m_room ;
            }//end get

            set
            {
                m_room = value;
            }//end set
        }

        /// <summary>
        /// The period the section starts in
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
        }//end porperty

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
        }//end porperty

        /// <summary>
        /// Obtain a formatted string representing the
        /// teacher assinged to this Section
        /// </summary>
        public string TeacherName
        {
            get
            {
                // Reading this creates a Teacher from StaffId if none was assigned.
                return this.Teacher.DisplayName;
            }
        }

        /////////////////////////////////////////
        //SchoolObjectInterface Methods
        /////////////////////////////////////////
        //Implement IDataSynchronized interface
        string IDataSynchronized.ObjectClass
        {
            get
            {
                return "Section";
            }
        }

        int IDataSynchronized.ObjectId
        {
            get
            {
                return SectionId;
            }
        }

        int IDataSynchronized.ImporterId
        {
            get
            {
                return m_importerid ;
            }

            set
            {
                m_importerid = value;
            }
        }

        void IDataSynchronized.StartImport(int syncMethod)
        {
            
        }

        /// <summary>
        /// The Acitve Status of this section
        /// </summary>
        public ActiveStatus ActiveStatus
        {
            get
            {
                if (m_act == null)
                    m_act = new ActiveStatus();
                return m_act;
            }
        }

        /// <summary>
        /// Update this course section to the DormeVik database
        /// </summary>
         public override void Update()
         {
         }//end method

        /// <summary>
        /// Delete from the DormeVik Database
        /// </summary>
        public override void Delete()
        {
            
        }//end method

    }//End Class
}//End Namespace
