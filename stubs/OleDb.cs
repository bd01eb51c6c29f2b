// Stand-in for the OLE DB / Jet classes this site calls, handing on to SQLite (Mono.Data.Sqlite):
// Mono's own System.Data.OleDb is not implemented and there is no Jet engine here.
// What the pages rely on from Jet: '?' parameters bound by position whatever their names,
// datediff('h',a,b), count(*) read back as Int32.
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal readonly SqliteConnection Inner;

        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(DateDiff));
        }

        // Only the Data Source part of a Jet connection string means anything to SQLite.
        public OleDbConnection(string connectionString)
        {
            Inner = new SqliteConnection(connectionString.Substring(connectionString.IndexOf("Data Source=")));
        }

        public void Open() { Inner.Open(); }

        public void Close() { Inner.Close(); }
    }

    // Its name is not used: parameters are bound by position.
    public class OleDbParameter
    {
        public object Value;

        public OleDbParameter(string name, object value) { Value = value; }
    }

    public class OleDbParameterCollection : List<OleDbParameter>
    {
        public new OleDbParameter Add(OleDbParameter parameter)
        {
            base.Add(parameter);
            return parameter;
        }

        public OleDbParameter AddWithValue(string name, object value)
        {
            return Add(new OleDbParameter(name, value));
        }
    }

    public class OleDbCommand
    {
        public string CommandText;
        public OleDbConnection Connection;
        public readonly OleDbParameterCollection Parameters = new OleDbParameterCollection();

        public OleDbCommand() { }

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        // Parameters go in unnamed, so SQLite binds them to the '?' marks in order, as Jet does.
        internal SqliteCommand ToSqlite()
        {
            SqliteCommand command = new SqliteCommand(CommandText, Connection.Inner);
            foreach (OleDbParameter parameter in Parameters)
                command.Parameters.Add(new SqliteParameter { Value = parameter.Value });
            return command;
        }

        public OleDbDataReader ExecuteReader()
        {
            SqliteCommand command = ToSqlite();
            return new OleDbDataReader(command, command.ExecuteReader());
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = ToSqlite()) return command.ExecuteNonQuery();
        }

        // Jet returns count(*) as Int32, and the pages unbox it as int.
        public object ExecuteScalar()
        {
            using (SqliteCommand command = ToSqlite())
            {
                object result = command.ExecuteScalar();
                return result is long ? (object)Convert.ToInt32(result) : result;
            }
        }

        public void Dispose() { }
    }

    public class OleDbDataReader
    {
        private readonly SqliteCommand command;
        private readonly SqliteDataReader reader;

        internal OleDbDataReader(SqliteCommand command, SqliteDataReader reader)
        {
            this.command = command;
            this.reader = reader;
        }

        public bool HasRows { get { return reader.HasRows; } }

        public object this[string name] { get { return reader[name]; } }

        public bool Read() { return reader.Read(); }

        public void Close()
        {
            reader.Close();
            command.Dispose();
        }
    }

    public class OleDbDataAdapter
    {
        public OleDbCommand SelectCommand;

        public OleDbDataAdapter(OleDbCommand selectCommand) { SelectCommand = selectCommand; }

        public OleDbDataAdapter(string selectText, OleDbConnection connection) : this(new OleDbCommand(selectText, connection)) { }

        public int Fill(DataSet dataSet, string srcTable)
        {
            using (SqliteCommand command = SelectCommand.ToSqlite()) return new SqliteDataAdapter(command).Fill(dataSet, srcTable);
        }

        public int Fill(DataSet dataSet, int startRecord, int maxRecords, string srcTable)
        {
            using (SqliteCommand command = SelectCommand.ToSqlite()) return new SqliteDataAdapter(command).Fill(dataSet, startRecord, maxRecords, srcTable);
        }
    }

    // Jet's datediff(interval, a, b) for the hour interval: the hour boundaries crossed from a to b.
    [SqliteFunction(Name = "datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class DateDiff : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if ((string)args[0] != "h") throw new NotSupportedException("datediff interval " + args[0]);
            return Convert.ToDateTime(args[2]).Ticks / TimeSpan.TicksPerHour - Convert.ToDateTime(args[1]).Ticks / TimeSpan.TicksPerHour;
        }
    }
}
