/*
 * Maps query results to objects by column name. Read fills a new T per row, ReadStrings takes the
 * first column of each row as text, and Execute runs a statement and returns the affected-row
 * count. All three build their command through CreateCommand, which opens a closed connection and
 * never closes it, so one connection serves every later call. Each command and reader is disposed
 * when its call ends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;

namespace PrilaDex.Payroll.DAL
{
    /// <summary>
    /// Runs a query on an open connection and reads its rows. The given parameters are copied
    /// into the command, so one parameter may serve several queries or places of one query.
    /// </summary>
    internal static class DbQueryReader
    {
        /// <summary>
        /// Returns an empty list when the query yields no rows.
        /// </summary>
        public static List<T> Read<T>(DbConnection connection, string query, DbParameter[] parameters) where T : new()
        {
            var rows = new List<T>();
            using (var command = CreateCommand(connection, query, parameters))
            using (var reader = command.ExecuteReader())
            {
                // Columns are matched to public instance properties once per query, ignoring case,
                // so a column idpracownika fills Idpracownika; a column with no such property
                // leaves a null slot and is skipped on every row.
                var properties = new PropertyInfo[reader.FieldCount];
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    properties[i] = typeof(T).GetProperty(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                }
                while (reader.Read())
                {
                    var row = new T();
                    for (int i = 0; i < properties.Length; i++)
                    {
                        // Read-only properties and NULL values are skipped, so those properties
                        // keep whatever value new T() gave them.
                        if (properties[i] != null && properties[i].CanWrite && !reader.IsDBNull(i))
                        {
                            // Convert.ChangeType cannot target Nullable<>, so a DateTime? property
                            // gets the value converted to DateTime; a value that cannot convert
                            // throws and ends the read.
                            var type = Nullable.GetUnderlyingType(properties[i].PropertyType) ?? properties[i].PropertyType;
                            properties[i].SetValue(row, Convert.ChangeType(reader.GetValue(i), type));
                        }
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }

        public static List<string> ReadStrings(DbConnection connection, string query)
        {
            var values = new List<string>();
            using (var command = CreateCommand(connection, query, null))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Only column 0 is read, and NULL gives a null entry rather than being
                    // skipped, so the list holds one item per row.
                    values.Add(reader.IsDBNull(0) ? null : Convert.ToString(reader.GetValue(0)));
                }
            }
            return values;
        }

        /// <summary>
        /// Reads no rows; the result is ExecuteNonQuery's count of affected rows.
        /// </summary>
        public static int Execute(DbConnection connection, string query, params DbParameter[] parameters)
        {
            using (var command = CreateCommand(connection, query, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        private static DbCommand CreateCommand(DbConnection connection, string query, DbParameter[] parameters)
        {
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
            var command = connection.CreateCommand();
            command.CommandText = query;
            // A null array means no parameters. Only name, DbType and value are copied; every
            // other setting of the new parameter keeps its default.
            foreach (var parameter in parameters ?? new DbParameter[0])
            {
                var copy = command.CreateParameter();
                copy.ParameterName = parameter.ParameterName;
                copy.DbType = parameter.DbType;
                // A null value is sent as DBNull.Value, so the parameter reaches the database as
                // NULL rather than without a value.
                copy.Value = parameter.Value ?? DBNull.Value;
                command.Parameters.Add(copy);
            }
            return command;
        }
    }
}
