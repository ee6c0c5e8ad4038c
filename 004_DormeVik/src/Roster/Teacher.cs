using System;

namespace DormeVik.Roster
{
	/// <summary>
	/// Summary description for Teacher.
	/// </summary>
	/// 
	[Serializable] 
	public class Teacher : StaffMember
	{
		/// <summary>
		/// Adds no members of its own; it only types a StaffMember as a teacher.
		/// </summary>
		public Teacher(){}

		public Teacher( int staffId )
			: base( staffId ){}						
	}
}
