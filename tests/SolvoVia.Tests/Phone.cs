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
        public WebApplication Server;
        public BankServer.Bank Bank;
        public PhoneHost Host;
        public string Screen;

        public Phone(Action before = null)
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "bankdata.json"), Path.Combine(Dir, "bankdata.json"));
            Start(before);
        }

        void Start(Action before = null)
        {
            Server = BankServer.BankServerApp.Build("http://127.0.0.1:0", Path.Combine(Dir, "bankdata.json"));
            Server.StartAsync().GetAwaiter().GetResult();
            Bank = BankServer.BankServerApp.BankOf(Server);
            Host = new PhoneHost(Path.Combine(Dir, "phone"), BankServer.BankServerApp.Address(Server));
            before?.Invoke();
            Screen = Host.Start();
        }

        public string Do(string command) => Screen = Host.Execute(command);

        /// <summary>Ends the phone and the bank and starts both again on the same data, as a second ./run.sh with the same DATA_DIR.</summary>
        public void Restart()
        {
            Host.Dispose();
            Server.StopAsync().GetAwaiter().GetResult();
            Start();
        }

        /// <summary>Registers the phone as the demo customer with the code from the bank's SMS: ends on the login page.</summary>
        public void Register(string nationalCode = "3521976041")
        {
            Do("type MobileNumberEntry 09121234567");
            Do("type NationalCodeEntry " + nationalCode);
            Do("tap Btn_Register");
            Do("type TokenEntry " + Bank.LastSmsCode("09121234567"));
            Do("tap تایید و ثبت نام");
            Assert.True(Host.WaitFor("Galridex_LoginPage", TimeSpan.FromSeconds(20)), Host.Screen());
        }

        /// <summary>Logs in as demo on the login page, declining the update offer.</summary>
        public void Login(string password = "Demo1234")
        {
            if (Do("show").Contains("== popup PopupCheckVersion")) Do("tap خیر");
            Do("type UsernameEntry demo");
            Do("type PasswordEntry " + password);
            Do("tap Btn_Login");
        }

        /// <summary>Registers and logs in: ends on the dashboard.</summary>
        public void SignIn()
        {
            Register();
            Login();
            Assert.True(Host.WaitFor("Galridex_MainPage", TimeSpan.FromSeconds(20)), Host.Screen());
        }

        public void Dispose()
        {
            Host.Dispose();
            Server.StopAsync().GetAwaiter().GetResult();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
