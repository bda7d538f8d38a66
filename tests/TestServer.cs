using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using MqDBTools404;
using VNDBUtils;

namespace Census.Tests
{
    /// <summary>
    /// A Census server created from census/ in a temporary folder by the product's installer code.
    /// </summary>
    public static class TestServer
    {
        /// <summary>
        /// Walks up from the test binaries' folder to the first ancestor holding census/. If none
        /// has one, GetDirectoryName returns null at the root and Path.Combine throws.
        /// </summary>
        public static string CensusFolder()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(folder, "census")))
            {
                folder = Path.GetDirectoryName(folder);
            }
            return Path.Combine(folder, "census");
        }

        public static string Create()
        {
            // A fresh GUID folder for each call, so two servers never share files.
            string server = Path.Combine(Path.GetTempPath(), "census-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(server);
            if (!new VNDBScripter().CreateDBsFromFolder(CensusFolder(), server))
            {
                throw new InvalidOperationException("The Census server could not be created in " + server);
            }
            // Written after the databases exist; it names server "." and CenSystem as the system
            // database.
            File.WriteAllText(Path.Combine(server, "CenSession.xml"), "<CenSession Server=\".\" SystemDB=\"CenSystem\" />");
            return server;
        }

        /// <summary>
        /// Gives the test process its own configuration (App.config) back: ASP.NET's runtime, started by any use of
        /// HttpUtility or HttpContext in the process, takes it over with a web application's.
        /// </summary>
        public static void UseOwnConfiguration()
        {
            // Replaces the process-wide configuration system. The true lets Activator use the
            // type's non-public constructor.
            typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null,
                new[] { Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true) });
        }

        public static VNDataStore DataStore(string server, string database, VNDataStore.DataStoreType type)
        {
            return new VNDataStore(new CMqDataStoreClass(server, database, (int)type));
        }
    }
}
