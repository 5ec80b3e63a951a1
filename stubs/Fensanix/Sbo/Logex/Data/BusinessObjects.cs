// Stand-in for the host's framework: the host's business objects and table definitions.
using System;

namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// An extension registered in PMX_EXTE: the host loads Type and calls it by the interface
    /// that ExtensionTypeCode names.
    /// </summary>
    public class PmxExtension : IDisposable
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string ExtensionTypeCode { get; set; }

        public string Type { get; set; }

        public void Dispose()
        {
        }
    } //class

    /// <summary>
    /// A workflow, which the stand-in does not hold.
    /// </summary>
    public class PmxWorkflow
    {
        public string ObjType { get; set; }

        public int InternalKey { get; set; }
    } //class

    /// <summary>
    /// A workflow script, which the stand-in does not hold.
    /// </summary>
    public class PmxWorkflowScript
    {
        public string Name { get; set; }

        public string ExecutionType { get; set; }
    } //class

    /// <summary>
    /// A report type, which the stand-in does not hold.
    /// </summary>
    public class PmxReportType : IDisposable
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public bool Locked { get; set; }

        public void Dispose()
        {
        }
    } //class
} //namespace

namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables
{
    /// <summary>
    /// The sales invoice table; add-ons extend its columns.
    /// </summary>
    public class PmxSalesInvoiceTable
    {
        public class Columns
        {
        } //class
    } //class
} //namespace
