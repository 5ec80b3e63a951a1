// Stand-in for the host's framework: the ERP's connection string.
using System;
using System.Data.Common;
using System.Globalization;

namespace Fensanix.Foundation.Data.Sbo
{
    /// <summary>
    /// Database servers of the ERP.
    /// </summary>
    public enum SboServerType
    {
        MSSQL2008,
        _hst
    }

    /// <summary>
    /// The ERP's connection string: keys such as Server (host[:port]), CompanyDB, DbUserName,
    /// DbPassword, ServerType and DBCultureInfo; all keys are kept.
    /// </summary>
    public class SboConnectionString : DbConnectionStringBuilder
    {
        public string Server
        {
            get { return Get("Server"); }
        }

        public string CompanyDB
        {
            get { return Get("CompanyDB"); }
        }

        public string DbUserName
        {
            get { return Get("DbUserName"); }
        }

        public string DbPassword
        {
            get { return Get("DbPassword"); }
        }

        public CultureInfo DbCultureInfo
        {
            get { return CultureInfo.GetCultureInfo(Get("DBCultureInfo") ?? ""); }
        }

        public SboServerType ServerType
        {
            get { return Enum.TryParse(Get("ServerType"), out SboServerType type) ? type : SboServerType.MSSQL2008; }
        }

        public SboCompanyDBSchema CompanyDBSchema
        {
            get { throw Validate.NotHeld(); }
        }

        /// <summary>
        /// Parses a connection string; the flag has no meaning that its callers show.
        /// </summary>
        public static SboConnectionString ParseStringToObject(string connectionString, bool flag)
        {
            return new SboConnectionString { ConnectionString = connectionString };
        }

        /// <summary>
        /// The connection string, with DbPassword and Password only when withPasswords is true.
        /// </summary>
        public string ToString(bool withPasswords)
        {
            SboConnectionString copy = ParseStringToObject(ConnectionString, false);
            if (!withPasswords)
            {
                copy.Remove("DbPassword");
                copy.Remove("Password");
            }
            return copy.ConnectionString;
        }

        private string Get(string key)
        {
            return TryGetValue(key, out object value) ? (string)value : null;
        }
    } //class

    /// <summary>
    /// The company's schema on a _hst server, which the stand-in does not hold.
    /// </summary>
    public class SboCompanyDBSchema
    {
        public string SchemaName { get; set; }
    } //class
} //namespace
