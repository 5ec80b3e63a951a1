/*
 * Names the PMX_LW_PRODUCTION_ORDER_PREPARED view that setup creates from its script, along with
 * its DocEntry, IsPrepared and Reason columns, so code can refer to them without literal strings.
 */
namespace Fensanix.Sbo.Logex.Prilelix.ViewObjects.Definitions.Views
{
    public static class PmxProductionOrderPreparedViewDefinition
    {
        public const string NAME = "PMX_LW_PRODUCTION_ORDER_PREPARED";
        public static class Columns
        {
            public static class DocEntry
            {
                public const string NAME = "DocEntry";
            }
            public static class IsPrepared
            {
                public const string NAME = "IsPrepared";
            }
            public static class Reason
            {
                public const string NAME = "Reason";
            }
        }
    }
}
