// Stands in for System.Data.OleDb.OleDbConnection with the Microsoft JET OLE DB provider, which
// Mono lacks ("OleDb is not implemented"). Only the members AccessDB calls. The JET connection
// string's Data Source (the .mdb file) is opened through System.Data.Odbc: an SQLite 3 file (it
// starts with the SQLite header) with the SQLite3 driver, any other path with the MDBTools driver.
// The JET password is not passed on: MDBTools reads the file without it.
using System.Data.Common;
using System.Data.Odbc;
using System.IO;
using System.Text;

namespace System.Data.OleDb
{
    internal sealed class OleDbConnection : IDisposable
    {
        readonly string _connectionString;
        OdbcConnection _odbc;

        public OleDbConnection(string connectionString)
        {
            _connectionString = connectionString;
        }

        public ConnectionState State
        {
            get { return _odbc == null ? ConnectionState.Closed : _odbc.State; }
        }

        public void Open()
        {
            DbConnectionStringBuilder jet = new DbConnectionStringBuilder();
            jet.ConnectionString = _connectionString;
            string file = (string)jet["Data Source"];
            // JET takes Windows paths; the native ODBC driver is not covered by MONO_IOMAP.
            if (Path.DirectorySeparatorChar == '/')
                file = file.Replace('\\', '/');
            _odbc = new OdbcConnection(IsSQLite(file) ? "Driver=SQLite3;Database=" + file
                                                      : "Driver=MDBTools;DBQ=" + file);
            _odbc.Open();
        }

        public void Close()
        {
            if (_odbc != null)
                _odbc.Close();
        }

        public OleDbCommand CreateCommand()
        {
            return new OleDbCommand(_odbc.CreateCommand());
        }

        public void Dispose()
        {
            if (_odbc != null)
                _odbc.Dispose();
        }

        static bool IsSQLite(string file)
        {
            if (!File.Exists(file))
                return false;
            byte[] head = new byte[16];
            using (FileStream fs = File.OpenRead(file))
                return fs.Read(head, 0, 16) == 16 && Encoding.ASCII.GetString(head) == "SQLite format 3\0";
        }
    }
}
