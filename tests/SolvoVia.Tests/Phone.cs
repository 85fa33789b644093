// Test helper: the bank stand-in in-process on 127.0.0.1 with a fresh copy of its data, and the app in the
// phone host with a fresh data folder.
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using SolvoVia.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolvoVia.Tests
{
    public sealed class Phone : IDisposable
    {
        public readonly string Dir = Directory.CreateTempSubdirectory("solvovia-").FullName;
        public readonly WebApplication Server;
        public readonly BankServer.Bank Bank;
        public readonly PhoneHost Host;
        public string Screen;

        public Phone(Action before = null)
        {
            var data = Path.Combine(Dir, "bankdata.json");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "bankdata.json"), data);
            Server = BankServer.BankServerApp.Build("http://127.0.0.1:0", data);
            Server.StartAsync().GetAwaiter().GetResult();
            Bank = BankServer.BankServerApp.BankOf(Server);
            Host = new PhoneHost(Path.Combine(Dir, "phone"), BankServer.BankServerApp.Address(Server));
            before?.Invoke();
            Screen = Host.Start();
        }

        public string Do(string command) => Screen = Host.Execute(command);

        public void Dispose()
        {
            Host.Dispose();
            Server.StopAsync().GetAwaiter().GetResult();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
