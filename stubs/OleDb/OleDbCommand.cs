// Stands in for System.Data.OleDb.OleDbCommand (JET OLE DB provider, missing on Mono). Only the
// members AccessDB calls: the given SQL text is run unchanged by the connection's ODBC driver.
using System.Data.Odbc;

namespace System.Data.OleDb
{
    internal sealed class OleDbCommand
    {
        readonly OdbcCommand _odbc;

        internal OleDbCommand(OdbcCommand odbc)
        {
            _odbc = odbc;
        }

        public string CommandText
        {
            get { return _odbc.CommandText; }
            set { _odbc.CommandText = value; }
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(_odbc.ExecuteReader());
        }
    }
}
