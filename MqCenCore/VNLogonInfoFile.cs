/*
 * Reads the service's logon settings once, in the constructor, from the first z:row element of the
 * given XML file, and keeps them as read-only properties. GetServiceLogonInfoFile gives the
 * default location of that file under the common program files folder.
 */
using System;
using System.IO;
using System.Xml;
using MqUtilsNET;

namespace MqCenCore
{
    /// <summary>
    /// The service logon file (CenService.xml): an ADO persisted-XML row with the user (hex), the encrypted password and
    /// the session file (hex).
    /// </summary>
    public class VNLogonInfoFile
    {
        public VNLogonInfoFile(string logonInfoFile)
        {
            // With XmlResolver set to null, loading the document resolves no external entities or
            // DTDs.
            XmlDocument document = new XmlDocument { XmlResolver = null };
            document.Load(logonInfoFile);
            XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
            // The z prefix must be bound to the namespace the file uses for its rows, or the XPath
            // below finds no row.
            namespaces.AddNamespace("z", "#RowsetSchema");
            // A file without a z:row element gives null here, and the next line then throws.
            XmlElement row = (XmlElement)document.SelectSingleNode("//z:row", namespaces);
            User = MqHexDecode.Decode(row.GetAttribute("tUser"));
            // An empty tPsw attribute gives an empty password without calling Decrypt.
            Password = row.GetAttribute("tPsw") == "" ? "" : MqCenUtils.Decrypt(row.GetAttribute("tPsw"));
            CenSessionFile = MqHexDecode.Decode(row.GetAttribute("tSessionInfo"));
        }

        public string User { get; private set; }

        public string Password { get; private set; }

        public string CenSessionFile { get; private set; }

        public static string GetServiceLogonInfoFile()
        {
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "PelsaVik\\Service"), "CenService.xml");
        }
    }
}
