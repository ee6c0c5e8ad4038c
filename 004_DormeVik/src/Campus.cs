using System;

namespace DormeVik
{
    /// <summary>
    /// A campus of the district as the hosted server lists it (GetCampuses).
    /// </summary>
    [Serializable]
    public class Campus
    {
        public Campus()
        {
        }

        public Campus(int campusId)
        {
            CampusId = campusId;
        }

        public int CampusId { get; set; }

        public string LocalCampusId { get; set; } = string.Empty;

        public string StateCampusId { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;
    }
}
