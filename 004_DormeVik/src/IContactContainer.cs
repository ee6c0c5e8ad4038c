namespace DormeVik
{
    /// <summary>
    /// Implemented by objects that own contacts, so a contact can point back to its container by id
    /// and type.
    /// </summary>
    public interface IContactContainer
    {
        /// <summary>
        /// Returns the objectId of the container.
        /// </summary>
        int ObjectId { get; }

        /// <summary>
        /// Returns the ContactObjectType enumeration as an integer value, which represents what type of object container is implementing the interface.
        /// </summary>
        int ContactObjectType { get; }
    }
}
