// Stand-in for BLToolkit.Data.DbManager: one SQL Server connection and one reusable command, through System.Data.SqlClient.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using BLToolkit.Data.Sql;

namespace BLToolkit.Data
{
    /// <summary>
    /// BLToolkit's DbManager is disposable, but this stub has no Dispose, so only Close releases
    /// the connection.
    /// </summary>
    public class DbManager
    {
        static readonly Dictionary<string, string> _connectionStrings = new Dictionary<string, string>();

        readonly SqlConnection _connection;
        readonly SqlCommand _command;

        public static string DefaultConfiguration { get; set; } = string.Empty;

        /// <summary>Registers the connection string that new managers of the default configuration open.</summary>
        public static void AddConnectionString(string connectionString)
        {
            lock (_connectionStrings)
                _connectionStrings[DefaultConfiguration ?? string.Empty] = connectionString;
        }

        public DbManager()
        {
            string connectionString;
            lock (_connectionStrings)
                if (!_connectionStrings.TryGetValue(DefaultConfiguration ?? string.Empty, out connectionString))
                    throw new InvalidOperationException("No connection string is registered for configuration '" + DefaultConfiguration + "'.");
            _connection = new SqlConnection(connectionString);
            _command = _connection.CreateCommand();
        }

        public IDbConnection Connection
        {
            get { return _connection; }
        }

        public IDbCommand Command
        {
            get { return _command; }
        }

        #region Commands

        public DbManager SetSpCommand(string spName, params IDbDataParameter[] parameters)
        {
            return SetCommand(CommandType.StoredProcedure, spName, parameters);
        }

        public DbManager SetCommand(string commandText, params IDbDataParameter[] parameters)
        {
            return SetCommand(CommandType.Text, commandText, parameters);
        }

        public DbManager SetCommand(CommandType type, string text, params IDbDataParameter[] parameters)
        {
            _command.Parameters.Clear();
            _command.CommandType = type;
            _command.CommandText = text;
            if (parameters != null)
                foreach (var parameter in parameters)
                    _command.Parameters.Add(parameter);
            return this;
        }

        #endregion

        #region Parameters

        /// <summary>
        /// An output parameter of the current command is returned by name, so its value can be read
        /// after the call; any other name gives a new input parameter without a value.
        /// </summary>
        public IDbDataParameter Parameter(string parameterName)
        {
            int index = _command.Parameters.IndexOf(parameterName);
            if (index >= 0 && _command.Parameters[index].Direction != ParameterDirection.Input)
                return _command.Parameters[index];
            return new SqlParameter(parameterName, DBNull.Value);
        }

        public IDbDataParameter Parameter(string parameterName, object value)
        {
            return new SqlParameter(parameterName, value ?? DBNull.Value);
        }

        public IDbDataParameter Parameter(string parameterName, DbType dbType)
        {
            return new SqlParameter(parameterName, DBNull.Value) { DbType = dbType };
        }

        public IDbDataParameter Parameter(string parameterName, object value, DbType dbType)
        {
            return new SqlParameter(parameterName, value ?? DBNull.Value) { DbType = dbType };
        }

        public IDbDataParameter Parameter(ParameterDirection direction, string parameterName, object value)
        {
            var parameter = new SqlParameter(parameterName, value ?? DBNull.Value) { Direction = direction };
            // Variable-length output values need room to come back in.
            if (value is string || value is byte[])
                parameter.Size = 4000;
            return parameter;
        }

        public IDbDataParameter Parameter(ParameterDirection direction, string parameterName, DbType dbType)
        {
            return new SqlParameter(parameterName, DBNull.Value) { Direction = direction, DbType = dbType };
        }

        #endregion

        #region Execute

        public int ExecuteNonQuery()
        {
            Open();
            return _command.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            Open();
            return _command.ExecuteScalar();
        }

        public T ExecuteScalar<T>()
        {
            return ObjectMapper.ConvertValue<T>(ExecuteScalar());
        }

        public DataSet ExecuteDataSet()
        {
            Open();
            var dataSet = new DataSet();
            using (var adapter = new SqlDataAdapter(_command))
                adapter.Fill(dataSet);
            return dataSet;
        }

        public DataTable ExecuteDataTable()
        {
            Open();
            var table = new DataTable();
            using (var adapter = new SqlDataAdapter(_command))
                adapter.Fill(table);
            return table;
        }

        public List<T> ExecuteList<T>()
        {
            Open();
            using (var reader = _command.ExecuteReader())
                return ObjectMapper.ReadList<T>(reader);
        }

        /// <summary>The first row as an object; default(T) when there is none.</summary>
        public T ExecuteObject<T>()
        {
            var list = ExecuteList<T>();
            return list.Count == 0 ? default(T) : list[0];
        }

        #endregion

        /// <summary>The connection stays open between calls, so session temp tables live on.</summary>
        void Open()
        {
            if (_connection.State != ConnectionState.Open)
            {
                if (_connection.State != ConnectionState.Closed)
                    _connection.Close();
                _connection.Open();
            }
        }

        public void Close()
        {
            _connection.Close();
        }
    }
}
