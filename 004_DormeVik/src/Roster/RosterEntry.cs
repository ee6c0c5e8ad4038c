using System;
using DormeVik.Model;
namespace DormeVik.Roster
{
	/// <summary>
	/// This class is the building block for the Course Roster States that get 
	/// </summary>
	[Serializable] 
	public class RosterEntry: Term, IDataSynchronized
	{
        /// <summary>
        /// Default Constructor for Roster Entry
        /// </summary>
        public RosterEntry()
		{
            
		}//end constructor

        /// <summary>
        /// Constructor for the RosterEntry class
        /// </summary>
        /// <param name="rosterId"></param>
		public RosterEntry(int rosterId )
		{
            // Sets only the roster id; the Term base fields stay at their defaults.
            m_rosterid = rosterId;
		}//end constructor
        /// <summary>
        /// Internal so that loaders in this assembly can fill the ids without going through the
        /// properties.
        /// </summary>
        internal int m_rosterid;
        internal int m_studentid;
        private int m_importerid;
        /// <summary>
        /// Hides Term.SisId; both are serialized under the XML attribute name "RosterSisId".
        /// </summary>
        private string m_sisid = string.Empty;

        /// <summary>
        /// The RosterId if this entry
        /// </summary>
        public int RosterId
        {
            get
            {
                return m_rosterid;
            }

            set
            {
                m_rosterid = value;
            }//end set
        }//end property

        /// <summary>
        /// The Student Id of this entry
        /// </summary>
        public int StudentId
        {
            get
            {
                return m_studentid;
            }

            set
            {
                m_studentid = value;
            }//end set
        }//end property


        /// <summary>
        /// The SisId of this Roster Entry
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "RosterSisId")]
        public string SisId
        {
            get
            {
                return m_sisid;
            }

            set
            {
                m_sisid = value;
            }//end set
        }//end property


        #region IDataSynchronized Members

        string IDataSynchronized.ObjectClass
        {
            get { return "RosterEntry"; }
        }

        int IDataSynchronized.ObjectId
        {
            // Synchronization identifies a roster entry by RosterId, not by the inherited TermId.
            get { return RosterId; }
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
        /// Returns the m_act field inherited from Term, which can be null.
        /// </summary>
        public override ActiveStatus ActiveStatus
        {
            get
            {
                return m_act ;
            }
        }//end property

        //Events
        public override void Update()
        {
        }

        public override void Delete()
        {

        }

        public override void Activate()
        {
            
        }//end method

        public override void Deactivate()
        {
            
        }//end method

       
	}//End Class
}//End Namespace
