using System;

namespace DormeVik.Roster
{
	[Serializable]
	public class ActiveStatus
	{
		private DateTime m_entrydate;
		private DateTime m_exitdate;
		private DateTime m_lastupdatedate;
		private DateTime m_lastfounddate;
		private bool m_activestatus;

		/// <summary>
		/// A new status starts active with ExitDate at DateTime.MinValue, while EntryDate,
		/// LastUpdateDate and LastFoundDate keep the default DateTime.MinValue.
		/// </summary>
		public ActiveStatus ()
		{

			m_exitdate = DateTime.MinValue.Date;
			m_activestatus = true;
		}

        public DateTime EntryDate
		{
			get {return m_entrydate;}
			set {m_entrydate = value;}
		}

		public DateTime ExitDate
		{
			get {return m_exitdate;}
			set {m_exitdate = value;}
		}

        public DateTime LastUpdateDate
        {
            get { return m_lastupdatedate; }
            set { m_lastupdatedate = value; }
        }

        public DateTime LastFoundDate
        {
            get { return m_lastfounddate;  }
            set { m_lastfounddate = value; }
        }

        public bool Active
		{
			get {return m_activestatus;}
			set {m_activestatus = value;}
		}
	}
	/// <summary>
	/// Typed list of statuses over CollectionBase; the indexer casts each stored item back to
	/// ActiveStatus, so any other object in the underlying list throws InvalidCastException when
	/// read.
	/// </summary>
	[Serializable]
	public class ActiveStatuses : System.Collections.CollectionBase
	{
		public ActiveStatuses()
		{
		}
		
		public ActiveStatus this[int index]
		{
			get { return (ActiveStatus)List[index];}
			set { List[index] = value;}
		}
			
		/// <summary>
		/// Returns the zero-based index at which the item was appended.
		/// </summary>
		public int Add(ActiveStatus item)
		{
			return List.Add(item);
		}
		
		public bool StatusOnDate(DateTime date)
		{
			return true;
		}
	}
}
