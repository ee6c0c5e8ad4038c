using System.Collections.Generic;

namespace DormeVik
{
    /// <summary>
    /// The campuses of the district, in the order the server returned them.
    /// </summary>
    public class Campuses : List<Campus>
    {
        /// <summary>
        /// The campus with that id, or null when there is none.
        /// </summary>
        public Campus FindById(int campusId)
        {
            return Find(c => c.CampusId == campusId);
        }
    }
}
