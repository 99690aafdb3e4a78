// Stand-in for ADODB.ConnectionClass (ActiveX Data Objects COM interop): an OLE DB connection opened
// through System.Data.OleDb; State is 1 while open, 0 when closed, as in ADO's ObjectStateEnum.
using System.Data;
using System.Data.OleDb;

namespace ADODB
{
    public class ConnectionClass
    {
        public OleDbConnection OleDbConnection { get; private set; }

        public string ConnectionString { get; set; }

        public int State => OleDbConnection != null && OleDbConnection.State == ConnectionState.Open ? 1 : 0;

        public void Open(string ConnectionString, string UserID, string Password, int Options)
        {
            this.ConnectionString = ConnectionString;
            var builder = new OleDbConnectionStringBuilder(ConnectionString);
            if (UserID != null) builder["User ID"] = UserID;
            if (Password != null) builder["Password"] = Password;
            OleDbConnection = new OleDbConnection(builder.ConnectionString);
            OleDbConnection.Open();
        }

        public void Close()
        {
            OleDbConnection.Close();
            OleDbConnection = null;
        }
    }
}
