/*
 * Exposes payload version 3 as a named integer constant, with no other state or logic.
 */
namespace RosterArchive
{
    public static class PayloadVersion
    {
        public const int Version3 = 3;
    }
}
