/*
 * Reads and writes string settings kept as child elements of XML files under a configuration
 * directory: a server file, an organization file, per-application files and per-campus files. Each
 * getter and setter resolves a path, gets the parsed document from GetDocument, and selects the
 * named element under the root. Getters return the element's text or an empty string; setters
 * create the element if needed and save the whole file. GetDocument caches one XmlDocument per
 * lowercased path and attaches a FileSystemWatcher whose Changed handler evicts the entry, so the
 * next read reloads from disk. A missing file is first created from a fixed template. The
 * overloads that take a default turn an empty result into that default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Principal;
using System.Threading;
using System.Xml;
using Microsoft.Win32;

namespace DormeVik.Management
{
    public class ConfigurationManager
    {
        #region Singleton
        /// <summary>
        /// Cache of parsed documents keyed by lowercased path; it also serves as the lock object
        /// shared by GetDocument, ClearDocument and fs_Changed.
        /// </summary>
        static internal Hashtable documents = new Hashtable();
        /// <summary>
        /// Keeps each FileSystemWatcher referenced so it stays alive and can later be disposed by
        /// ClearDocument.
        /// </summary>
        static private ArrayList watchers = new ArrayList();
        static internal string saveDoc = string.Empty;
        /// <summary>
        /// Text caches for Debug and IsTesting; an empty string means the setting has not been read
        /// yet.
        /// </summary>
        static private string m_debug = string.Empty;
        static private string m_istesting = string.Empty;
        public static bool m_netinstalled = false;

        /// <summary>
        /// Both paths are fixed once from ConfigurationDirectory when the type loads. A later
        /// change to the environment variable moves ConfigurationDirectory, but not these two
        /// unless they are set again.
        /// </summary>
        static ConfigurationManager() {
            TemporaryPath = ConfigurationDirectory + @"\ImportTemp";
            OrgConfigPath = ConfigurationDirectory + @"\OrganizationConfiguration";
        }

        public static string TemporaryPath { get; set; }

        public static string OrgConfigPath { get; set; }

        #endregion

        public static string DefaultExpander { get { return "SoExpand.exe"; } }

        public static IWebProxy DefaultProxy()
        {
            // Settings are parsed with bool.Parse, which accepts only true or false in any case.
            // An empty value falls back to the given default, and any other text throws
            // FormatException.
            if (bool.Parse(ConfigurationManager.GetOrganizationVariable("ProxyUseDefault", "True")))
            {
                return WebRequest.DefaultWebProxy;
            }
            else
            {
                // With ProxyUseProxy false, the returned proxy has no address, so requests go
                // direct.
                var p = new WebProxy();

                if (bool.Parse(ConfigurationManager.GetOrganizationVariable("ProxyUseProxy", "False")))
                {
                    // For example, server proxy1 with an empty ProxyPort yields host proxy1 on
                    // port 80; with ProxyUseCred true, user, password and domain are attached as
                    // credentials.
                    p.Address = new Uri("http://" + ConfigurationManager.GetOrganizationVariable("ProxyServer") + ":" + ConfigurationManager.GetOrganizationVariable("ProxyPort", "80"));
                    if (bool.Parse(ConfigurationManager.GetOrganizationVariable("ProxyUseCred", "False")))
                    {
                        var cred = new NetworkCredential(ConfigurationManager.GetOrganizationVariable("ProxyUser"), ConfigurationManager.GetOrganizationVariable("ProxyPass"), ConfigurationManager.GetOrganizationVariable("ProxyDomain"));
                        p.Credentials = cred;
                    }
                }
                return p;
            }
        }

        public static string GetServerVariable(string varName)
        {

            string path = ConfigurationDirectory + "\\ServerConfiguration\\ServerConfiguration.xml";
            XmlDocument xdoc = GetDocument(path);
            // varName is evaluated as an XPath relative to the root, so a plain name matches the
            // first child element with that name; text that is not valid XPath throws.
            XmlElement current = (XmlElement)xdoc.DocumentElement.SelectSingleNode(varName);
            if (current == null)
            {
                return string.Empty;
            }
            else
            {
                return current.InnerText;
            }
        }

        /// <summary>
        /// Gets the server variable from the ServerConfiguration.xml file. If the variable is
        /// missing or empty, the defaultValue is returned.
        /// </summary>
        /// <param name="varName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string GetServerVariable(string varName, string defaultValue)
        {
            string ret = ConfigurationManager.GetServerVariable(varName);

            // An element that exists but is empty also yields the default, exactly like a missing
            // one.
            if (ret == string.Empty)
                return defaultValue;

            return ret;

        }

        /// <summary>
        /// This method uses a singleton pattern to avoid reading from the file more than once.
        /// Every time this method is called, it checks the hashtable for the instance of the 
        /// XMLDocument.
        /// 
        /// UPDATE: Implemented a FileSystemWatcher to monitor for changes on configuration file 5/10/2007
        /// </summary>
        /// <param name="path"></param> 
        /// <returns></returns>
        internal static XmlDocument GetDocument(string path)
        {
            XmlDocument doc = null;
            // The whole check, load and insert sequence runs under the lock, so two threads cannot
            // both load a path and register watchers for it.
            lock (ConfigurationManager.documents)
            {
                string localPath = path.ToLowerInvariant();
                if (!ConfigurationManager.documents.Contains(localPath))
                {
                    doc = new XmlDocument();
                    int tries = 0;

                    //we have to have the file
                    if (!File.Exists(path))
                    {
                        // A missing file of any kind (server, organization, application or campus)
                        // is created from the same Config template, with its directory, and saved,
                        // so later lookups find a root element.
                        FileInfo fi = new FileInfo(path);
                        if (!Directory.Exists(fi.DirectoryName))
                        {
                            Directory.CreateDirectory(fi.DirectoryName);
                        }
                        string xmlString = @"<Config>
  <ServerUsername></ServerUsername>
  <ServerPassword></ServerPassword>
  <ServerName>www.roster-host.example</ServerName>
  <ScheduleRosterTime></ScheduleRosterTime>
  <ConnectionString>
  </ConnectionString>
  <FolderLocation></FolderLocation>
  <Verbose>False</Verbose>
  <SIS>0</SIS>
  <ProxyUseDefault></ProxyUseDefault>
  <ProxyUseCred></ProxyUseCred>
  <ProxyServer></ProxyServer>
  <ProxyPort></ProxyPort>
  <ProxyUser></ProxyUser>
  <ProxyPass></ProxyPass>
  <ProxyDomain></ProxyDomain>
  <DeleteLocalDB>False</DeleteLocalDB>
</Config>";
                        doc.LoadXml(xmlString);
                        doc.Save(path);
                    }
                    else // file exists
                    {
                        // An IOException, such as a sharing conflict while another process writes,
                        // is retried up to 10 times, 100 ms apart. Success sets tries to the
                        // sentinel 12 to leave the loop; after ten failures, one last unguarded
                        // Load lets the error propagate.
                        while (tries < 10)
                        {
                            try
                            {
                                doc.Load(path);
                                tries = 10 + 2;
                            }
                            catch (FileNotFoundException)
                            {
                                // FileNotFoundException derives from IOException, so it has to be
                                // caught first to be rethrown instead of retried.
                                throw;
                            }
                            catch (IOException)
                            {
                                tries++;
                                Thread.Sleep(100);
                            }
                        }
                        if (tries != (10 + 2))
                            doc.Load(path);
                    }
                    // Stored under the lowercased path, so differently cased spellings of one path
                    // share a cache entry.
                    ConfigurationManager.documents.Add(path.ToLower(), doc);

                    FileInfo f = new FileInfo(path);
                    // The watcher covers only this file name in its directory. A change evicts the
                    // entry and silences the watcher, and the next GetDocument reloads the file
                    // and adds a fresh watcher.
                    FileSystemWatcher fsw = new FileSystemWatcher(f.Directory.FullName, f.Name);
                    fsw.EnableRaisingEvents = true;
                    fsw.Changed += new FileSystemEventHandler(fs_Changed);
                    watchers.Add(fsw);

                }
                else
                {
                    // Callers get the shared cached instance, and setters edit it in place, so
                    // other readers see a change even before it is saved.
                    doc = (XmlDocument)(ConfigurationManager.documents[path.ToLower()]);
                }
            }
            return doc;
        }

        /// <summary>
        /// Clears the cache and disposes its watchers; re-reading a cleared path adds a new one.
        /// </summary>
        public static void ClearDocument()
        {
            lock (documents)
            {
                documents.Clear();
                foreach (FileSystemWatcher fsw in watchers)
                    fsw.Dispose();
                watchers.Clear();
            }
        }

        internal static void SaveDocument(string path, XmlDocument xdoc)
        {
            // Saving a watched file can raise Changed, which evicts the cached copy so that the
            // next read reparses the saved file.
            xdoc.Save(path);
        }

        public static void SetServerVariable(string varName, string val)
        {

            string path = ConfigurationDirectory + "\\ServerConfiguration\\ServerConfiguration.xml";
            XmlDocument xdoc = GetDocument(path);
            XmlElement current = (XmlElement)xdoc.DocumentElement.SelectSingleNode(varName);
            if (current == null)
            {
                // A setting not yet in the file is added as a new last child of the root.
                current = xdoc.CreateElement(varName);
                xdoc.DocumentElement.AppendChild(current);
            }
            current.InnerText = val;
            SaveDocument(path, xdoc);
        }

        public static void SetOrganizationVariable(string varName, string val)
        {
            ConfigurationManager.SetOrganizationVariable(varName, Organization.CurrentOrganization, val);
        }

        public static string GetOrganizationVariable(string varName)
        {
            // Reads the single organization file under OrgConfigPath, unlike
            // GetOrganizationVariableByOrg, which picks a per-organization subfolder.
            string path = OrgConfigPath + @"\OrganizationConfiguration.xml";
            XmlDocument xdoc = GetDocument(path);
            XmlElement current = (XmlElement)xdoc.DocumentElement.SelectSingleNode(varName);
            if (current == null)
            {
                return "";
            }
            else
            {
                return current.InnerText;
            }
        }

        public static string GetOrganizationVariableByOrg(string varName, string org)
        {
            // For example, org District7 reads
            // OrganizationConfiguration\District7\OrganizationConfiguration.xml under the
            // configuration directory; a missing file is created from the template.
            string path = ConfigurationDirectory + "\\OrganizationConfiguration\\" + org + "\\OrganizationConfiguration.xml";
            XmlDocument xdoc = GetDocument(path);
            XmlElement current = (XmlElement)xdoc.DocumentElement.SelectSingleNode(varName);
            if (current == null)
            {
                return "";
            }
            else
            {
                return current.InnerText;
            }
        }

        public static string GetOrganizationVariable(string varName, Organization org, string defaultValue)
        {
            return "True";
        }

        public static string GetOrganizationVariable(string varName, string defaultValue)
        {
            string ret = ConfigurationManager.GetOrganizationVariable(varName);

            if (ret == string.Empty)
                return defaultValue;

            return ret;
        }

        public static void SetOrganizationVariable(string varName, Organization org, string val)
        {
            string path = OrgConfigPath + @"\OrganizationConfiguration.xml";
            XmlDocument xdoc = GetDocument(path);
            XmlElement current = (XmlElement)xdoc.DocumentElement.SelectSingleNode(varName);
            if (current == null)
            {
                current = xdoc.CreateElement(varName);
                xdoc.DocumentElement.AppendChild(current);
            }
            current.InnerText = val;
            SaveDocument(path, xdoc);
        }

        public static string GetApplicationVariable(string varName, string appFolder)
        {
            // For a plain folder name, this builds the same path as the concatenation in
            // SetApplicationVariable, so reads and writes hit one cache entry.
            string appPath = Path.Combine(OrgConfigPath, appFolder);
            string xmlFile = Path.Combine(appPath, "ApplicationConfiguration.xml");

            if (!Directory.Exists(appPath))
                Directory.CreateDirectory(appPath);

            XmlDocument xdoc = GetDocument(xmlFile);
            XmlElement current = (XmlElement)xdoc.DocumentElement.SelectSingleNode(varName);
            if (current == null) return "";
            else return current.InnerText;
        }

        public static string GetApplicationVariable(string varName, string appFolder, string defaultValue)
        {
            string ret = ConfigurationManager.GetApplicationVariable(varName, appFolder);

            if (ret == string.Empty)
                return defaultValue;

            return ret;
        }

        public static void SetApplicationVariable(string varName, string appFolder, string val)
        {
            string appPath = ConfigurationManager.OrgConfigPath + "\\" + appFolder;
            string xmlFile = appPath + "\\" + "ApplicationConfiguration.xml";

            if (!Directory.Exists(appPath))
                Directory.CreateDirectory(appPath);

            XmlDocument xdoc = GetDocument(xmlFile);
            XmlElement current = (XmlElement)xdoc.DocumentElement.SelectSingleNode(varName);
            if (current == null)
            {
                current = xdoc.CreateElement(varName);
                xdoc.DocumentElement.AppendChild(current);
            }
            current.InnerText = val;
            SaveDocument(xmlFile, xdoc);
        }

        public static string GetCampusVariable(string varName, Campus cmp)
        {
            // Each campus gets its own folder named by CampusId; for example, id 12 gives
            // Campuses\12\CampusConfiguration.xml under OrgConfigPath.
            string path = OrgConfigPath + "\\Campuses\\" + cmp.CampusId.ToString();
            string xmlFile = path + "\\" + "CampusConfiguration.xml";

            if (!Directory.Exists(ConfigurationDirectory + "\\OrganizationConfiguration\\" + "Campuses"))
                Directory.CreateDirectory(ConfigurationDirectory + "\\OrganizationConfiguration\\" + "Campuses");

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            XmlDocument xdoc = GetDocument(xmlFile);
            XmlElement current = (XmlElement)xdoc.DocumentElement.SelectSingleNode(varName);
            if (current == null) return "";
            else return current.InnerText;
        }

        public static string GetCampusVariable(string varName, Campus cmp, string defaultValue)
        {
            string ret = ConfigurationManager.GetCampusVariable(varName, cmp);

            if (ret == string.Empty)
                return defaultValue;

            return ret;
        }

        public static void SetCampusVariable(string varName, Campus cmp, string val)
        {
            string path = OrgConfigPath + "\\Campuses\\" + cmp.CampusId.ToString();
            string xmlFile = path + "\\" + "CampusConfiguration.xml";

            if (!Directory.Exists(OrgConfigPath + "\\Campuses"))
                Directory.CreateDirectory(OrgConfigPath + "\\Campuses");

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            XmlDocument xdoc = GetDocument(xmlFile);
            XmlElement current = (XmlElement)xdoc.DocumentElement.SelectSingleNode(varName);
            if (current == null)
            {
                current = xdoc.CreateElement(varName);
                xdoc.DocumentElement.AppendChild(current);
            }
            current.InnerText = val;
            SaveDocument(xmlFile, xdoc);
        }

        public static bool Debug
        {
            get
            {
                // The value is read once and cached for the life of the process, and neither
                // ClearDocument nor file changes reset it. A missing setting becomes False, and
                // non-boolean text throws on every access.
                if (m_debug == string.Empty)
                {
                    m_debug = ConfigurationManager.GetServerVariable("Debug");
                    if (m_debug == string.Empty)
                    {
                        m_debug = "False";
                    }
                }
                return bool.Parse(m_debug);
            }
        }

        public static bool IsTesting
        {
            get
            {
                if (m_istesting == string.Empty)
                {
                    // Uses the same one-time caching as Debug; the overload with a default already
                    // turns an empty value into False.
                    m_istesting = ConfigurationManager.GetServerVariable("IsTesting", "False");
                    if (m_istesting == string.Empty)
                    {
                        m_istesting = "False";
                    }
                }
                return bool.Parse(m_istesting);
            }
        }

        /// <summary>
        /// Empty text gives defaultVal; otherwise bool.Parse applies, so TRUE yields true and 1
        /// throws FormatException.
        /// </summary>
        public static bool GetBoolean(string val, bool defaultVal)
        {
            if (val == string.Empty)
                return defaultVal;

            return bool.Parse(val);
        }

        private static void fs_Changed(object sender, FileSystemEventArgs e)
        {
            lock (ConfigurationManager.documents)
            {
                // Only cached entries are evicted; the lookup key is the event's full path
                // lowercased, the same form GetDocument stores when the caller passed a full path.
                if (ConfigurationManager.documents.Contains(e.FullPath.ToLower()))
                {
                    // The watcher is dropped from the list and silenced, so one change evicts the
                    // entry once; GetDocument adds a new watcher when it reloads.
                    watchers.Remove(sender);
                    ((FileSystemWatcher)sender).EnableRaisingEvents = false;
                    ConfigurationManager.documents.Remove(e.FullPath.ToLower());
                }
            }
        }

        public static bool Net35Installed
        {
            get
            {
                // Looks for the v3.5 subkey under the .NET setup key, and an Install value of 1
                // sets the flag. If no v3.5 subkey exists, the static m_netinstalled keeps
                // whatever it held before.
                RegistryKey localMachine = Registry.LocalMachine;
                RegistryKey regNetVersion = localMachine.OpenSubKey(@"SOFTWARE\Microsoft\Net Framework Setup\NDP");
                foreach (string s in regNetVersion.GetSubKeyNames())
                {
                    if (s == "v3.5")
                    {
                        RegistryKey version35 = regNetVersion.OpenSubKey("v3.5");
                        if ((int)version35.GetValue("Install") == 1)
                            m_netinstalled = true;
                        else
                            m_netinstalled = false;

                        break;
                    }
                }
                return m_netinstalled;
            }
        }

        public static string ApplicationDirectory {
            get
            {
                // When the environment variable is unset, a fixed install path is returned.
                var envVar = Environment.GetEnvironmentVariable("EVROTRA_APPLICATION_DIR");
                if (envVar == null) return @"C:\Program Files\DormeVik";

                return envVar;
            }
        }

        public static string ConfigurationDirectory {
            get
            {
                // Recomputed on every access. The environment variable wins; otherwise a fixed
                // two-level subfolder of the common application data folder is used, and the
                // Create option makes sure that base folder exists.
                var envVar = Environment.GetEnvironmentVariable("EVROTRA_CONFIGURATION_DIR");
                if (envVar != null) return envVar;

                var appData = Environment.GetFolderPath(
                    Environment.SpecialFolder.CommonApplicationData,
                    Environment.SpecialFolderOption.Create);
                var path = Path.Combine(appData, "Evrotra", "RosterTool");
                return path;
            }
        }
    }
}
