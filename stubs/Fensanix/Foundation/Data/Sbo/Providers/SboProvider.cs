// Stand-in for the host's framework: the base of classes that work on a connection.
using System;

namespace Fensanix.Foundation.Data.Sbo.Providers
{
    /// <summary>
    /// Works on a connection; setting it checks its type.
    /// </summary>
    public abstract class SboProvider
    {
        private PmxDbConnection m_connection;

        public PmxDbConnection Connection
        {
            get { return m_connection; }
            set
            {
                m_connection = value;
                ValidateConnectionType();
            }
        }

        /// <summary>
        /// Throws when there is no connection; subclasses check its type too.
        /// </summary>
        protected virtual void ValidateConnectionType()
        {
            if (Connection == null)
            {
                throw new ArgumentNullException(nameof(Connection));
            }
        }
    } //class
} //namespace
