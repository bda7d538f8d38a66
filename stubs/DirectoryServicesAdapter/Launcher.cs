// Stand-in for DirectoryServicesAdapter.Launcher.exe, the Active Directory tool that the Active Directory actions start
// (/new, /disable, /delete, /changeOU, /addGroup, /remGroup, /changePass, /enable, /resetPass, /sethomedirectory). Active
// Directory cannot be had here: it writes the operation and the arguments it was given to its log, beside it.
using System;
using System.IO;

namespace DirectoryServicesAdapter
{
    public static class Launcher
    {
        public static int Main(string[] args)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DirectoryServicesAdapter.Launcher.log"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + string.Join(" ", args) + Environment.NewLine);
            return 0;
        }
    }
}
