/*
 * Keeps one XML settings document in memory, loaded lazily from ProfibusMonitor.conf under
 * LocalApplicationData\SelreTra. The first read of RootNode creates the folder and file if needed,
 * and fills the shared Doc and conFileInfo fields. CheckConf returns a named child element,
 * creating it with optional default text when absent, and writes the whole file each time it adds
 * one. Save writes Doc back to the same path and does nothing until RootNode has been read.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace ProfiMonitor
{
    /// <summary>
    /// 장비 구성 Configuration 파일에 대한 클래스 컨니어 (Static Class)
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// Configuration 파일을 처리하기 위한 XmlDocument 클래스를 선언한다.
        /// </summary>
        private static System.Xml.XmlDocument Doc;
        /// <summary>
        /// Set together with Doc on first load; Save writes to this path.
        /// </summary>
        private static FileInfo conFileInfo;
        /// <summary>
        /// Loaded once on first access from LocalApplicationData\SelreTra\ProfibusMonitor.conf; the
        /// folder and an empty file are created when missing.
        /// </summary>
        public static XmlNode RootNode
        {
            get
            {
                string TypewellFolder;
                StringBuilder TypewellFolderPath;
                DirectoryInfo di;
                StringBuilder ConFileStr;
                if (Doc == null)
                {
                    TypewellFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    TypewellFolderPath = new StringBuilder(TypewellFolder);
                    TypewellFolderPath.Append("\\SelreTra"); //To Share Dsp-Firmware-File between different Project's
                    di = new DirectoryInfo(TypewellFolderPath.ToString());
                    if (!di.Exists) di.Create();

                    Doc = new System.Xml.XmlDocument();
                    // With no resolver, external DTDs and entities are not fetched while loading.
                    Doc.XmlResolver = null;
                    ConFileStr = new StringBuilder(di.FullName);
                    ConFileStr.Append("\\ProfibusMonitor.conf");
                    conFileInfo = new FileInfo(ConFileStr.ToString());
                    if (conFileInfo.Exists)
                    {
                        // A malformed file leaves no empty Doc behind, so each later call throws
                        // the same load error instead of returning null.
                        try
                        {
                            Doc.Load(conFileInfo.FullName);
                        }
                        catch
                        {
                            Doc = null;
                            throw;
                        }
                    }
                    else
                    {
                        // Writes a minimal document with an empty ProfibusMonitor root, then
                        // reloads it from disk into a fresh XmlDocument so the in-memory copy
                        // matches the saved file.
                        Doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\" ?>" +
                         "<ProfibusMonitor></ProfibusMonitor>");
                        Doc.Save(conFileInfo.FullName);
                        Doc = new System.Xml.XmlDocument();
                        Doc.XmlResolver = null;
                        Doc.Load(conFileInfo.FullName);
                    }

                }
                return Doc.DocumentElement;
            }
        }
        /// <summary>
        /// Overloads with no RefNode look under the document root; those with no Default create an
        /// empty element.
        /// </summary>
        public static XmlNode CheckConf(string Name)
        {
            return CheckConf(RootNode, Name, null);
        }
        public static XmlNode CheckConf(string Name, string Default)
        {
            return CheckConf(RootNode, Name, Default);
        }
        public static XmlNode CheckConf(XmlNode RefNode, string Name)
        {
            return CheckConf(RefNode, Name, null);
        }
        public static XmlNode CheckConf(XmlNode RefNode, string Name, string Default)
        {
            // The XmlNode indexer returns the first child element with this exact, case-sensitive
            // name. For example, CheckConf("Port", "COM1") with no Port element appends
            // <Port>COM1</Port> and saves. A second call returns that node and ignores the
            // default.
            XmlNode Node = RefNode[Name];
            if (Node == null)
            {
                Node = RefNode.OwnerDocument.CreateNode(XmlNodeType.Element, Name, null);
                // A null or empty default leaves the new element without text.
                if (Default != null && Default.Length > 0) Node.InnerText = Default;
                RefNode.AppendChild(Node);
                Save();
            }
            return Node;
        }
        public static void Save()
        {
            // Doc is null until RootNode has been read, so an earlier call writes nothing.
            if (Doc != null)
            {
                Doc.Save(conFileInfo.FullName);
            }
        }

    }
}
