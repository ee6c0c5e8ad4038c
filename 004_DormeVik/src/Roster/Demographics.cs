/*
 * Holds a student's demographic values as a serializable set of plain get/set properties. No
 * setter checks or converts anything, so any value passed in is stored exactly as given, including
 * an out-of-range enum or a negative year count.
 */
using System;

using DormeVik.Model;
namespace DormeVik.Roster
{
	/// <summary>
	/// Summary description for Demographics.
	/// </summary>
	/// 
	[Serializable] 
	public class Demographics
	{
		Ethnicity m_ethnicity;
        Gender m_gender;
		/// <summary>
		/// Nothing here assigns a starting date, so an unset birth or enrollment date reads as
		/// DateTime.MinValue.
		/// </summary>
		DateTime m_birthdate;
		DateTime m_enrollmentdate;
		int m_yearsinus = 0;

        public Demographics()
        { 
        }

		public Ethnicity Ethnicity
		{
			get
			{return m_ethnicity ;}
            set
            { m_ethnicity = value; }
		}

		public Gender Gender
		{
			get{ return m_gender ;}
            set
            { m_gender = value ; }
		}

		public DateTime BirthDate
		{
			get {return m_birthdate;}
            set
            { m_birthdate = value; }
		}

		public DateTime EnrollmentDate
		{
			get { return m_enrollmentdate ;}
            set
            { m_enrollmentdate = value; }
		}
		
		public int YearsInUSSchools
		{
			get {return m_yearsinus;}
            set
            { m_yearsinus = value; }
		}

	}
}
