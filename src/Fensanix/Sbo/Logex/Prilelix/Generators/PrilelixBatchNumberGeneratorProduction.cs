/*
 * Produces a batch number for a production order by trying three sources in turn. It first returns
 * the order's U_PMX_W_NR field in upper case. If that is empty, it returns the BatchNum of the
 * last row from IBT1 batch rows linked to the IGN1 lines based on the order. If that is also
 * empty, it builds a code from the date of the order's first goods issue, or from the current time
 * when there is none; all queries come from SboCommands and run on the instance's SboConnection.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;

using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Data.Database;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;


using Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Columns;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables;
using Fensanix.Sbo.Logex.Data.Generators.BatchNumberGenerators;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Exceptions;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions.Tables;


using Fensanix.Sbo.Logex.Data.Extensions.Parameters;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Data.Exceptions;
using Fensanix.Foundation.Data.Sbo.Utilities.Synchronization;
using Fensanix.Foundation.Reflection;
using Fensanix.Sbo.Logex.Data.Providers.Generics;
using Fensanix.Foundation.Exceptions;
using Fensanix.Foundation.Data.Sbo.Exceptions.ConnectionExceptions;
using Fensanix.Foundation.Data.Sbo.Exceptions.NumberingExceptions;
using Fensanix.Foundation.Data.Sbo.Exceptions.SapIntercommunicationExceptions;


namespace Fensanix.Sbo.Logex.Prilelix.Generators
{
    //<summary>
    //Generates batch number for production orders
    //</summary>
    public class PrilelixBatchNumberGeneratorProduction : SboProvider, IBatchNumberGeneratorProduction
    {
        private static readonly ILog s_log = LogProvider.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private static class Defs
        {
            /// <summary>
            /// This is the OWOR user field that the setup program creates as PMX_W_NR.
            /// </summary>
            public const string PROD_ORDER_REF_FIELD = "U_PMX_W_NR";
        }

        /// <summary>
        /// Rejects any connection that is not an SboConnection before the base checks run.
        /// </summary>
        protected override void ValidateConnectionType()
        {
            Validate.IsOfType(Connection, "Connection", typeof(SboConnection));

            base.ValidateConnectionType();
        }

        /// <summary>
        /// Leaves Connection for the caller to set before GenerateBatchNumberForProduction is
        /// called.
        /// </summary>
        public PrilelixBatchNumberGeneratorProduction() { }

        //Creates new instance of Batch number generator for production
        public PrilelixBatchNumberGeneratorProduction(SboConnection conn)
        {
            this.Connection = conn;
        }

        //Implements the actual generator logic
        public string GenerateBatchNumberForProduction(PmxDictionary<string, PmxParameterValue> parameters, Int32 productionOrderDocEntry, out bool isUserAllowedToChange)
        {
            // The user may edit the result whichever source produced it.
            isUserAllowedToChange = true;

            string retVal = null;
            string query = null;

            query = SboCommands.GetQueryGetProductionOrderInfo(productionOrderDocEntry, Defs.PROD_ORDER_REF_FIELD, Connection.DbCultureInfo);

            PmxCommandProviderInternal cmdProvider = new PmxCommandProviderInternal(Connection);

            using (ISboRecordset rs = cmdProvider.RunQuery(query))
            {
                // A missing order gives no row and leaves retVal null, so the next source is
                // tried.
                if(rs.RecordCount> 0)
                {
                    retVal = rs.GetTypedValue<string>(Defs.PROD_ORDER_REF_FIELD);
                }
            }

            if (!string.IsNullOrEmpty(retVal))
            {
                // Only this source is converted to upper case; a batch number from the second
                // source is returned exactly as stored.
                return retVal.ToUpper();
            }

            query = SboCommands.GetQueryGetParentProductionOrder(productionOrderDocEntry, Connection.DbCultureInfo);

            cmdProvider = new PmxCommandProviderInternal(Connection);

            using (ISboRecordset rs = cmdProvider.RunQuery(query))
            {
                if(rs.RecordCount > 0)
                {
                    // Because of the left joins, an order with no linked batches still gives a
                    // row, and its BatchNum is then tested with IsNullOrEmpty below.
                    rs.MoveLast();
                    

                    retVal = rs.GetTypedValue<string>("BatchNum");
                }
            }

            if(!string.IsNullOrEmpty(retVal))
            {
                return retVal;
            }


            DateTime now = DateTime.Now;

            query = SboCommands.GetQueryGetIssuesForProductionOrder(productionOrderDocEntry, Connection.DbCultureInfo);
            
            // Reuses the cmdProvider created for the second query.
            using (ISboRecordset rs = cmdProvider.RunQuery(query))
            {
                if(rs.RecordCount>0)
                {
                    // Rows are sorted by DocDate ascending and only the first is read, so the
                    // earliest issue date is used.
                    DateTime? issueDate = rs.GetTypedValue<DateTime?>("DocDate");

                    if(issueDate.HasValue)
                    {
                        now = issueDate.Value;
                    }
                }
            }

            //Format: yy + month letter (A = January) + dd
            //Char(65) == A

            StringBuilder builder = new StringBuilder();

            // Example: a year ending in 24, month 3 and day 7 give 24, then (char)(65 + 3 - 1) =
            // C, then 07, for 24C07; December gives L.
            builder.Append(now.ToString("yy"));
            builder.Append((char)(65+ now.Month -1));
            builder.Append(now.ToString("dd"));

            return builder.ToString();          
        }


        //Gets the generator parameters
        public bool GetGeneratorParameters(PmxDictionary<string, PmxParameterValue> parameters, out bool isUserAllowedToChange, out 
            bool isUserAllowedToChangeDuringProduction, out 
            bool saveOnProductionOrder)
        {
            // Returns fixed answers: the user may change the number, also during production, the
            // number is not saved on the production order, and the method returns true.
            isUserAllowedToChange = true;
            isUserAllowedToChangeDuringProduction = true;
            saveOnProductionOrder = false;
            return true;
        }
    }
}
