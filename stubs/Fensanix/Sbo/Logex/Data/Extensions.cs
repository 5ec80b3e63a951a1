// Stand-in for the host's framework: the interfaces by which the host calls extensions, and
// what it hands them.
using System;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Data.DataObjects.Interfacing;
using Fensanix.Sbo.Logex.Data.Extensions.Parameters;

namespace Fensanix.Sbo.Logex.Data.Extensions.Parameters
{
    /// <summary>
    /// A parameter value that the host hands an extension.
    /// </summary>
    public class PmxParameterValue
    {
    } //class
} //namespace

namespace Fensanix.Sbo.Logex.Data.DataObjects.Interfacing
{
    /// <summary>
    /// The sales invoice to export.
    /// </summary>
    public class SboSalesInvoiceData
    {
        public int DocEntry { get; set; }
    } //class
} //namespace

namespace Fensanix.Sbo.Logex.Data.Extensions.Interfacing
{
    /// <summary>
    /// Extension type ISBOSINV: exports sales invoices.
    /// </summary>
    public interface ISboSalesInvoiceInterface
    {
        bool Export(SboSalesInvoiceData data, out byte[] fileBytes, out string fileName, PmxDbConnection conn);
    } //interface
} //namespace

namespace Fensanix.Sbo.Logex.Data.Generators.BatchNumberGenerators
{
    /// <summary>
    /// Extension type BATCH_G: proposes batch numbers for production orders.
    /// </summary>
    public interface IBatchNumberGeneratorProduction
    {
        bool GetGeneratorParameters(PmxDictionary<string, PmxParameterValue> parameters, out bool isUserAllowedToChange,
            out bool isUserAllowedToChangeDuringProduction, out bool saveOnProductionOrder);

        string GenerateBatchNumberForProduction(PmxDictionary<string, PmxParameterValue> parameters, Int32 productionOrderDocEntry, out bool isUserAllowedToChange);
    } //interface
} //namespace
