namespace DormeVik.Roster
{
    /// <summary>
    /// Enumerates possible values allowed in the aid table. These are always interpreted and added when the system
    /// imports users when they are attempting to link them to a Login.
    /// </summary>
    public enum AltIdType
    {
        /// <summary>
        /// Indicates that the value is a LocalStaffId or LocalStudentId
        /// </summary>
        LocalId,

        /// <summary>
        /// Indicates that the value is a StateId
        /// </summary>
        StateId,

        /// <summary>
        /// Indicates that the value is the unique external user id
        /// </summary>
        UserId,

        /// <summary>
        /// Indicates that the value is the login username 
        /// </summary>
        Username,

        /// <summary>
        /// Indicates that the value is the unique object id
        /// </summary>
        ObjectId
    }
}
