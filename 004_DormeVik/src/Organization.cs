namespace DormeVik
{
    /// <summary>
    /// The organization (district) an import runs for, named by its id.
    /// </summary>
    public class Organization
    {
        public Organization(string organizationId)
        {
            OrganizationId = organizationId;
        }

        public string OrganizationId { get; }

        /// <summary>
        /// The organization in force for this process; set by OverrideCurrentOrganization.
        /// </summary>
        public static Organization CurrentOrganization { get; private set; }

        public static void OverrideCurrentOrganization(Organization organization)
        {
            CurrentOrganization = organization;
        }
    }
}
