// Stand-in for the warehouse host: does its part and no more. It loads the extension that
// PMX_EXTE registers under a code and calls it by its interface for one document.
using System;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects.Interfacing;
using Fensanix.Sbo.Logex.Data.Extensions.Interfacing;
using Fensanix.Sbo.Logex.Data.Extensions.Parameters;
using Fensanix.Sbo.Logex.Data.Generators.BatchNumberGenerators;
using Fensanix.Sbo.Logex.Data.Providers;

namespace ExtensionHost
{
    /// <summary>
    /// ExtensionHost "connection string" extension-code DocEntry
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            using (SboConnection conn = new SboConnection(args[0]))
            {
                conn.Open();
                PmxExtension extension = new PmxExtensionProvider(conn).GetBO(args[1]);
                // With throwOnError set to true, Type.GetType throws when the stored type name
                // cannot be resolved, rather than returning null. CreateInstance then needs a
                // public parameterless constructor.
                object instance = Activator.CreateInstance(Type.GetType(extension.Type, true));
                // DocEntry is parsed only after the extension has been created, so a non-numeric
                // third argument throws FormatException at this point.
                int docEntry = int.Parse(args[2]);

                // This runs before either interface call, so an extension that derives from
                // SboProvider has its connection by the time those calls run. The setter runs
                // ValidateConnectionType, which a subclass may override to reject the connection's
                // type.
                if (instance is SboProvider provider)
                {
                    provider.Connection = conn;
                }

                // The checks form an if/else chain, so a type that implements both interfaces is
                // called only as a batch number generator.
                if (instance is IBatchNumberGeneratorProduction generator)
                {
                    // The dictionary starts empty. The same instance goes to both calls, so
                    // whatever GetGeneratorParameters puts in it reaches
                    // GenerateBatchNumberForProduction.
                    PmxDictionary<string, PmxParameterValue> parameters = new PmxDictionary<string, PmxParameterValue>();
                    bool result = generator.GetGeneratorParameters(parameters, out bool isUserAllowedToChange,
                        out bool isUserAllowedToChangeDuringProduction, out bool saveOnProductionOrder);
                    Console.WriteLine("GetGeneratorParameters: " + result + "; isUserAllowedToChange: " + isUserAllowedToChange
                        + "; isUserAllowedToChangeDuringProduction: " + isUserAllowedToChangeDuringProduction
                        + "; saveOnProductionOrder: " + saveOnProductionOrder);

                    // This overwrites isUserAllowedToChange, so the value printed above is the one
                    // from GetGeneratorParameters and the value printed below is this one.
                    string batchNumber = generator.GenerateBatchNumberForProduction(parameters, docEntry, out isUserAllowedToChange);
                    Console.WriteLine("Batch number: " + batchNumber + "; isUserAllowedToChange: " + isUserAllowedToChange);
                }
                else if (instance is ISboSalesInvoiceInterface exporter)
                {
                    // Only DocEntry is set on the invoice data.
                    exporter.Export(new SboSalesInvoiceData { DocEntry = docEntry }, out byte[] fileBytes, out string fileName, conn);
                    // A null fileName is reported as nothing exported.
                    Console.WriteLine(fileName == null ? "Nothing was exported" : "Exported " + fileName);
                }
            }
        }
    } //class
} //namespace
