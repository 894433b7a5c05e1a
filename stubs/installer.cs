// Stand-in for the product's installer, the setup program that the web setup client starts
// after the download. It installs nothing: it only records that it was started, and with what path.
using System;
using System.IO;
using System.Reflection;

class Installer
{
    static void Main(string[] args)
    {
        string line = "started " + Assembly.GetEntryAssembly().Location + " " + String.Join(" ", args);
        string log = Environment.GetEnvironmentVariable("STUB_INSTALLER_LOG");
        if (!String.IsNullOrEmpty(log))
        {
            File.AppendAllText(log, line + "\n");
        }
        Console.WriteLine(line);
    }
}
