// Stand-in for the host's framework: the dictionary that extensions take their parameters in.
using System.Collections.Generic;

namespace Fensanix.Foundation.Collections
{
    /// <summary>
    /// Dictionary of the host's framework.
    /// </summary>
    public class PmxDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    } //class
} //namespace
