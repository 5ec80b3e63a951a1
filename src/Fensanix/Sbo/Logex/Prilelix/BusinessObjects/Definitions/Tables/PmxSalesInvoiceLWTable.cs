/*
 * Holds the constants for the XML-exported flag column. The invoice export writes to the column by
 * its NAME when it marks an invoice, and the setup program uses its SIZE as the user field length.
 */
using Fensanix.Foundation.Data.Sbo.Attributes;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables;

namespace Fensanix.Sbo.Logex.Prilelix.BusinessObjects.Definitions.Tables
{
    /// <summary>
    /// Sales invoice line definition
    /// </summary>
    public class PmxSalesInvoiceLWTable : PmxSalesInvoiceTable
    {

        /// <summary>
        /// Pmx Sales Invoice columns
        /// </summary>
        public new class Columns : PmxSalesInvoiceTable.Columns
        {
            /// <summary>
            /// NAME carries the U_ prefix used in SQL, while setup creates the field as PMX_LW_XML
            /// without it. SIZE 1 fits the single 'N' default or the 'Y' that the export writes.
            /// </summary>
            public static class XMLExported
            {
                public const string NAME = "U_PMX_LW_XML";
                public const string DESCR = "XML exported";
                public const SboFieldType TYPE = SboFieldType.macc_Character;
                public const int SIZE = 1;
                public const SboFieldSubType SUB_TYPE = SboFieldSubType.cst_None;
                public const string DEFAULT_VALUE = "N";
            }            
        }
    }
}
