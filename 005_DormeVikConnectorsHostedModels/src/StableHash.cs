namespace DormeVik.Connectors.Hosted.Models
{
    /// <summary>
    /// The string hash the roster fingerprints (RosterHash) are built from. Unlike
    /// string.GetHashCode, which may differ between runtimes, 32- and 64-bit processes or runs,
    /// it gives the same value for the same text everywhere (32-bit FNV-1a over the characters).
    /// </summary>
    internal static class StableHash
    {
        internal static int Of(string value)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in value)
                    hash = (hash ^ c) * 16777619;
                return hash;
            }
        }
    }
}
