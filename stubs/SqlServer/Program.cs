// Stand-in for SQL Server, which is not served for Linux. It listens on 127.0.0.1 (port 1433 unless the
// second argument names another) and speaks as much TDS 7.4 as a SqlClient uses: PRELOGIN (encryption not
// supported), LOGIN7 (any login is accepted), SQL batches and sp_executesql calls. Each statement is handed
// to SQLite, one database file per database name in the folder of the first argument; rows come back as
// integer, float or text columns, and an SQL error as an error token.
using System.Net;
using System.Net.Sockets;
using SqlServer;

var folder = args.Length > 0 ? args[0] : "data";
var port = args.Length > 1 ? int.Parse(args[1]) : 1433;
Directory.CreateDirectory(folder);
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => new TdsSession(client, folder).RunAsync());
}
