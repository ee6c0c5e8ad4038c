using System;
using System.Drawing;
using DormeVik.Model;
using DormeVik.Management;
namespace DormeVik.Roster
{
	/// <summary>
	/// Summary description for StaffMember.
	/// </summary>
	/// 
	[Serializable] 
	public class StaffMember : UserBase,IDataSynchronized
	{
		/// <summary>
		/// Starts at -1, which keeps a staff member that was never assigned apart from id 0.
		/// </summary>
		int m_staffid = -1;
		int m_userid;
		string m_localstaffid = string.Empty;
		string m_statestaffid = string.Empty;
		string m_sisid = string.Empty;
		string m_sisname = string.Empty;
        string m_ifname = string.Empty;
        string m_ilname = string.Empty;
        /// <summary>
        /// Bitmap is held but not owned here; whoever sets it decides when to dispose it.
        /// </summary>
        Bitmap m_picture;
        int m_importerid;
        /// <summary>
        /// Created once and never replaced, so ActiveStatus does not return null.
        /// </summary>
        internal ActiveStatus m_act = new ActiveStatus();


        public StaffMember()
		{
		}//end constructor
        public StaffMember(int staffId)
        {
            // The id is the only field the constructor sets; Teacher objects built from ids
            // elsewhere rely on this.
            this.StaffId = staffId;
        }//end constructor with id

       
        /////////////////////////////////////////////////////////
        //Public Interface
        /////////////////////////////////////////////////////////
        /// <summary>
        /// This StaffId of the current class
        /// </summary>
        public int StaffId
        {
            get
            {
                return m_staffid ;
            }//end set

            set
            {
                m_staffid = value;
            }//end set
        }//end property

        /// <summary>
        /// The UserId for this staff member 
        /// </summary>
        public int UserId
        {
            get
            {
                return m_userid;
            }

            set
            {
                m_userid = value;
            }
        }

        /// <summary>
        /// The LocalStaffId assocaited iwth this staff member
        /// </summary>
        public string LocalStaffId
        {
            get
            {
                return m_localstaffid;
            }//end get

            set
            {
                m_localstaffid = value;
            }//end set
        }

        /// <summary>
        /// The StateStaffId that the state has assigned to this staff member
        /// </summary>
        public string StateStaffId
        {
            get
            {
                return m_statestaffid;
            }//end get

            set
            {
                m_statestaffid = value;
            }//end set
        }

        /// <summary>
        /// The SisId assocaited with this staff member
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
        /// The combined SIS Name for the teacher, useful if a different 
        /// format than LocalName is required.  
        /// </summary>
        public string SISName
        {
            get
            {
                return m_sisname;
            }
            set
            {
                m_sisname = value;
            }//end set

        }//end property

        /// <summary>
        /// The First Name that was imported by the import tool 
        /// </summary>
        public string ImportFirstName
        {
            get
            {
                return m_ifname ;
            }//end get

            set
            {
                m_ifname =value;
            }//end get
        }//end porperty

        /// <summary>
        /// The Last Name that was imported by the import tool
        /// </summary>
        public string ImportLastName
        {
            get
            {
                return m_ilname;
            }//end get

            set
            {
                m_ilname = value;
            }//end get
        }//end property
        /// <summary>
        /// The Picture for the staff member
        /// </summary>
        public Bitmap Picture
        {
            get
            {
                return m_picture ;
            }//end get

            set
            {
                m_picture  = value ;
            }//end set
        }//end property

        #region IDataSynchronized Members

        string IDataSynchronized.ObjectClass
        {
            get { return "StaffMember"; }
        }

        int IDataSynchronized.ObjectId
        {
            // Synchronization identifies a staff member by StaffId, which is -1 when none is set.
            get { return StaffId; }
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
        /// Get an ActiveStatus class for this staff member
        /// </summary>
        public ActiveStatus ActiveStatus
        {
            get
            {
                return m_act ;
            }
        }//end property

        //Events
        public void Update()
        {
            // Staff without a LocalStaffId are skipped; the branch has no body, so Update does
            // nothing for anyone.
            if (LocalStaffId != string.Empty)
            {
                
            }
        }//end method


        public virtual void Activate()
        {
            
        }//end method

        public virtual void Deactivate()
        {
            
        }//end method

        //Events
        public void Delete()
        {
            
        }//end method

        /// <summary>
        /// Reload Static hashes from the DataBase
        /// </summary>
        public static void ResetHashes()
        {
        }


	}
}
