// Stand-in for the host's framework: type names that the host loads extensions by.
using System;

namespace Fensanix.Foundation.Reflection
{
    /// <summary>
    /// Type names as the host stores them.
    /// </summary>
    public static class ReflectionHelper
    {
        /// <summary>
        /// Gives "Full.Type.Name, AssemblyName", which Type.GetType loads back.
        /// </summary>
        public static string GetTypeAndAssemblyName(Type type)
        {
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }
    } //class
} //namespace
