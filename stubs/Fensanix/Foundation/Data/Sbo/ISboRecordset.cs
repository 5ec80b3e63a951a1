// Stand-in for the host's framework: the rows of a query.
using System;

namespace Fensanix.Foundation.Data.Sbo
{
    /// <summary>
    /// Rows of a query, read into memory at once; the current row is the first.
    /// </summary>
    public interface ISboRecordset : IDisposable
    {
        int RecordCount { get; }

        bool EoF { get; }

        void MoveLast();

        /// <summary>
        /// The current row's value of the column, found without regard to case, converted to T;
        /// NULL gives default(T).
        /// </summary>
        T GetTypedValue<T>(string column);
    } //interface
} //namespace
