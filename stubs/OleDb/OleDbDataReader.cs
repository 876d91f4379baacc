// Stands in for System.Data.OleDb.OleDbDataReader (JET OLE DB provider, missing on Mono). Only the
// members AccessDB calls; the rows and typed values come from the ODBC driver's reader. JET lets
// columns be read in any order and more than once; ODBC drivers need not, so Read fetches the
// whole row in column order and GetValue reads from it.
using System.Data.Odbc;

namespace System.Data.OleDb
{
    internal sealed class OleDbDataReader : IDisposable
    {
        readonly OdbcDataReader _odbc;
        object[] _row;

        internal OleDbDataReader(OdbcDataReader odbc)
        {
            _odbc = odbc;
        }

        public bool Read()
        {
            if (!_odbc.Read())
                return false;
            _row = new object[_odbc.FieldCount];
            _odbc.GetValues(_row);
            return true;
        }

        public object GetValue(int ordinal)
        {
            return _row[ordinal];
        }

        public void Dispose()
        {
            _odbc.Dispose();
        }
    }
}
