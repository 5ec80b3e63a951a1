// Stand-in for the host's framework: argument checks.
using System;

namespace Fensanix.Foundation
{
    /// <summary>
    /// Argument checks that throw an ArgumentException naming the argument.
    /// </summary>
    public static class Validate
    {
        /// <summary>
        /// Throws when the value is null or not of the given type.
        /// </summary>
        public static void IsOfType(object value, string name, Type type)
        {
            if (!type.IsInstanceOfType(value))
            {
                throw new ArgumentException(name + " is not of type " + type.FullName, name);
            }
        }

        /// <summary>
        /// The exception of a member that the stand-in does not hold.
        /// </summary>
        internal static NotSupportedException NotHeld([System.Runtime.CompilerServices.CallerMemberName] string member = null)
        {
            return new NotSupportedException("The stand-in does not hold " + member);
        }
    } //class
} //namespace
