using System;
using System.Data.SQLite;
using System.IO;
using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL.Tests
{
    /// <summary>A fresh SQLite database made by 012's Initializer.</summary>
    internal static class TestDatabase
    {
        public static ManagementServerDatabase Create()
        {
            var path = Path.Combine(Path.GetTempPath(), "bll-tests-" + Guid.NewGuid().ToString("N") + ".sqlite");
            var context = new ManagementServerDatabase(new SQLiteConnection("Data Source=" + path));
            new Initializer().InitializeDatabase(context);
            return context;
        }

        public static int FreePort()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
