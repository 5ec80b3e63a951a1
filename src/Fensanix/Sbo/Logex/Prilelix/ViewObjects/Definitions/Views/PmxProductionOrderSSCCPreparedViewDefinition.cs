/*
 * Names the PMX_LW_PRODUCTION_ORDER_SSCC_PREPARED view that setup creates from its script, along
 * with its CanBeProcessed, LogUnitIdentKey and Reason columns, for use in queries instead of
 * literal strings.
 */
namespace Fensanix.Sbo.Logex.Prilelix.ViewObjects.Definitions.Views
{
    public static class PmxProductionOrderSSCCPreparedViewDefinition
    {
        public const string NAME = "PMX_LW_PRODUCTION_ORDER_SSCC_PREPARED";
        public static class Columns
        {
            public static class CanBeProcessed
            {
                public const string NAME = "CanBeProcessed";
            }
            public static class LogUnitIdentKey
            {
                public const string NAME = "LogUnitIdentKey";
            }
            public static class Reason
            {
                public const string NAME = "Reason";
            }
        }
    }
}
