// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data: a database over an ADO.NET provider
// factory, with the (connection string, provider name) factory method the code calls.
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        private readonly string connectionString;
        private readonly DbProviderFactory factory;

        protected Database(string connectionString, DbProviderFactory factory)
        {
            this.connectionString = connectionString;
            this.factory = factory;
        }

        public string ConnectionString
        {
            get { return connectionString; }
        }

        public DbProviderFactory DbProviderFactory
        {
            get { return factory; }
        }

        public virtual DbConnection CreateConnection()
        {
            DbConnection conn = factory.CreateConnection();
            conn.ConnectionString = connectionString;
            return conn;
        }
    }

    public class GenericDatabase : Database
    {
        public GenericDatabase(string connectionString, DbProviderFactory factory)
            : base(connectionString, factory)
        {
        }
    }

    public static class DatabaseFactory
    {
        /// <summary>
        /// Enterprise Library's DatabaseFactory.CreateDatabase takes the name of a configured
        /// connection; this stub instead takes a connection string and a provider invariant name.
        /// </summary>
        public static Database CreateDatabase(string connectionString, string providerName)
        {
            return new GenericDatabase(connectionString, DbProviderFactories.GetFactory(providerName));
        }
    }
}
