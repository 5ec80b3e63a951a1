// Stand-in for the host's framework: embedded resources.
using System.IO;
using System.Reflection;

namespace Fensanix.Foundation.Resources
{
    /// <summary>
    /// Reads resources embedded in an assembly.
    /// </summary>
    public static class ResourceHelper
    {
        /// <summary>
        /// Reads the resource with the given manifest name as text; a missing one throws.
        /// </summary>
        public static string ReadResourceContentAsString(Assembly assembly, string name)
        {
            using (Stream stream = assembly.GetManifestResourceStream(name) ?? throw new FileNotFoundException("No resource " + name + " in " + assembly.GetName().Name))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    } //class
} //namespace
