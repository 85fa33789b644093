// Stand-in for the bank's web service (Galridex WBS). Start:
//   dotnet run --project stubs/BankServer -- --urls http://127.0.0.1:PORT [--data bankdata.json]
// The data file is written back after each change.
var app = BankServer.BankServerApp.Build(args);
app.Start();
Console.WriteLine("Bank stand-in listening on " + BankServer.BankServerApp.Address(app));
app.WaitForShutdown();
