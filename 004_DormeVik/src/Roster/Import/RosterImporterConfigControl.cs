/*
 * Declares a public class holding nothing but an empty parameterless constructor.
 */
namespace  DormeVik.Roster.Import
{
	public class RosterImporterConfigControl
	{
		public RosterImporterConfigControl ()
		{
		}
		
		
	}
}
