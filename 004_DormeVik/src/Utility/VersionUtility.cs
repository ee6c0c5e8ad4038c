using System.Reflection;

namespace DormeVik.Utility
{
    public static class VersionUtility
    {
        /// <summary>
        /// The assembly's informational version (the product version it was built as), or its
        /// assembly version when it has none.
        /// </summary>
        public static string GetInformationalVersion(Assembly assembly)
        {
            var attribute = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
            if (attribute != null)
                return attribute.InformationalVersion;

            return assembly.GetName().Version.ToString();
        }
    }
}
