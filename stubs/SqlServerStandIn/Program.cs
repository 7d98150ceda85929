// SQL Server stand-in (SQL Server cannot run on these machines), started by hand:
//   dotnet run --project stubs/SqlServerStandIn -- "<PostgreSQL connection string>" <port>
// It listens on 127.0.0.1,<port> until it is stopped.
using SqlServerStandIn;

using var server = new TdsServer(args[0], int.Parse(args[1]));
server.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1,{server.Port}");
await Task.Delay(Timeout.Infinite);
