// A stand-in for the phone (Android + the Forms renderer): a console that shows the app's screen as text and
// reads a person's actions, one a line, from the keyboard or a piped file.
// Usage: Host [--data DIR] [--wbs URL] < script     (commands: see PhoneHost.Execute; "quit" ends)
using System;
using System.Text;
using SolvoVia.Host;

string data = Environment.GetEnvironmentVariable("SOLVOVIA_DATA") ?? "phone-data", wbs = null;
for (int i = 0; i + 1 < args.Length; i += 2)
    if (args[i] == "--data") data = args[i + 1];
    else if (args[i] == "--wbs") wbs = args[i + 1];
Console.OutputEncoding = Encoding.UTF8;
using var host = new PhoneHost(data, wbs);
Console.Write(host.Start());
int failed = 0;
for (string line; (line = Console.ReadLine()?.Trim()) != null && line != "quit";)
{
    if (line.Length == 0 || line.StartsWith("#")) continue;
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    Console.Write(host.Execute(line));
    if (host.LastError != null) failed++;
}
return Console.IsInputRedirected && failed > 0 ? 1 : 0;
