/*
 * Imports roster records from configured data sources into DormeVik objects. An XML configuration
 * drives it: its root lists data sources, each data source holds object maps, and each map holds
 * nested command elements. Execute first fetches the campus list from the remote roster server.
 * Then, for each data source, ProcessSource connects, prepares each mapped type once and reads
 * rows. Every row runs each object map through ProcessObjects, which finds or creates the object,
 * and ModifyObject, which applies commands through the recursive ProcessCommands and hands the
 * result to the roster updater. Prepare must run before Execute.
 */
using CsvHelper;
using DormeVik;
using DormeVik.Management;
using DormeVik.Model;
using DormeVik.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Mime;
using System.Linq;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Threading;
using System.Security.Cryptography;

using DormeVik.Exceptions;
using System.Reflection;

namespace DormeVik.Roster.Import
{
    public class SchemaDataImporter : ISchemaDataImporter
    {
        /// <summary>
        /// Set by the constructor and then overwritten by ProcessSource with the configuration's
        /// Verbose value, so once a source is processed the per-command debug lines follow the
        /// configuration.
        /// </summary>
        private bool _writeDebugToConsole;
        private readonly bool _outputToConsole;

        /// <summary>
        /// Supplies logging, the data source factory, roster lookups, the campus list and the
        /// updater; the constructor substitutes a SchemaDataImporterContext when none is passed.
        /// </summary>
        protected readonly ISchemaDataImporterContext _context;
        #region "Variables"
        /// <summary>
        /// Read from the root ImporterId attribute by Prepare and passed to StartImport on each
        /// prepared type; CleanUp resets it to 0.
        /// </summary>
        private int syncMethod = 0;

        /// <summary>
        /// The loaded configuration; members that read it throw NullReferenceException when called
        /// before a successful Prepare or after CleanUp.
        /// </summary>
        private XmlDocument m_config = null;
        /// <summary>
        /// Path used by Save; only Prepare(String) sets it.
        /// </summary>
        private string cFile = string.Empty;

        /// <summary>
        /// Accumulator shared by ProcessCommands and GetSourceValue: leaf commands write it, and
        /// enclosing commands such as Property, Field, Add and Campus read it after their nested
        /// commands run, most of them resetting it to null afterwards.
        /// </summary>
        private object workingValue = null;
        private IRosterVerifier m_ver = null;
        /// <summary>
        /// Holds the most recent caught exception, exposed through LastError and sent to the server
        /// by Execute's notification.
        /// </summary>
        private Exception m_last = null;

        /// <summary>
        /// Maps each campus LocalCampusId to its CampusId; Execute rebuilds it each run for the
        /// Campus command's fast path.
        /// </summary>
        private Dictionary<String, int> campusIds = null;
        /// <summary>
        /// asm is the executing assembly, used to create roster objects by name; enumAssembly holds
        /// GradeLevel and resolves Enum command types; sys holds String and resolves System type
        /// names for Value and Default.
        /// </summary>
        private Assembly asm = null;
        private Assembly enumAssembly = null;
        private Assembly sys = null;

        /// <summary>
        /// Keyed by the runtime type name of each roster type whose StartImport has run, so a type
        /// shared by several data sources is started only once per run; FinalizeHashes walks its
        /// values.
        /// </summary>
        private Dictionary<string, IDataSynchronized> preparedTypes = new Dictionary<string, IDataSynchronized>();

        /// <summary>
        /// Slots 0 to 3, filled by object maps with a Master attribute; a later map's Master
        /// command reads the ObjectId stored here, so the master map must come earlier in the same
        /// row. A position outside 0 to 3 throws IndexOutOfRangeException.
        /// </summary>
        internal IDataSynchronized[] masters = new IDataSynchronized[4];
        /// <summary>
        /// Keyed by object type name followed by the SisId, holding the database id and row hash of
        /// each record seen so far.
        /// </summary>
        private Dictionary<String, DataSyncHash> knownHashes = new Dictionary<string, DataSyncHash>();
        /// <summary>
        /// Per object map name, the comma-joined key values of the last row, used by SkipDuplicate
        /// to spot consecutive repeats; ModifyObject blanks it when a row is not saved.
        /// </summary>
        private Dictionary<String, String> prevKeys = new Dictionary<string, string>();
        /// <summary>
        /// Cache of one instance per roster type, found by ObjectClass in GetSyncType.
        /// </summary>
        private ArrayList syncTypes = new ArrayList();
        #endregion "Variables"
        /// <summary>
        /// Both console flags default to true; a null context is replaced by a new
        /// SchemaDataImporterContext, so _context is set from here on.
        /// </summary>
        public SchemaDataImporter(ISchemaDataImporterContext context = null, bool outputToConsole = true, bool writeDebugToConsole = true)
        {
            _context = context ?? new SchemaDataImporterContext();
            _outputToConsole = outputToConsole;
            _writeDebugToConsole = writeDebugToConsole;
        }

        /// <summary>
        /// Posts the exception text to the remote roster page on the configured server, with
        /// action=LocalError, using basic authentication from the ServerUsername and ServerPassword
        /// organization variables. The reply must parse as XML; a reply that is not XML throws and
        /// reaches the catch block like any network failure.
        /// </summary>
        private void ExceptionNotification(string exception)
        {
            try
            {
                string svrUser = ConfigurationManager.GetOrganizationVariable("ServerUsername");
                string svrPass = ConfigurationManager.GetOrganizationVariable("ServerPassword");
                string svrName = ConfigurationManager.GetOrganizationVariable("ServerName");

                ASCIIEncoding encoding = new ASCIIEncoding();
                string arguments;
                String data;

                Byte[] byteData;




                // Only the exception text is URL-encoded, and UrlEncode leaves only ASCII
                // characters, so the ASCII encoding below loses nothing.
                arguments = "action=LocalError";
                arguments += "&Exception=" + System.Web.HttpUtility.UrlEncode(exception);

                data = arguments;
                byteData = encoding.GetBytes(data);

                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create("https://" + svrName + "/webmanager/roster/remoteroster.aspx");
                req.Proxy = ConfigurationManager.DefaultProxy();
                SetBasicAuthHeader(req, svrUser.Trim(), svrPass.Trim());
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = byteData.Length;

                Stream stPost = req.GetRequestStream();
                stPost.Write(byteData, 0, byteData.Length);
                stPost.Flush();
                stPost.Close();

                // GetResponse throws WebException for an error status, which the catch block below
                // handles.
                HttpWebResponse rsp = (HttpWebResponse)req.GetResponse();

                XmlDocument doc = new XmlDocument();
                // The second LoadXml replaces the placeholder; the parsed reply is not read
                // afterwards, so loading it only checks that the server answered with XML.
                doc.LoadXml("<document />");
                System.IO.StreamReader sr = new System.IO.StreamReader(rsp.GetResponseStream());
                string returnXml = sr.ReadToEnd();
                doc.LoadXml(returnXml);


                _context.LogData("Exception sent to customer.");

                rsp.Close();





            }
            catch (Exception ex)
            {
                // Records the failure in m_last and logs only its message; the full text goes to
                // the console when console output is on.
                m_last = ex;
                if (_outputToConsole) Console.WriteLine(ex.ToString());
                // Should log the exception, for troubleshooting.
                _context.LogData("Exception occured sending email. Error: " + ex.Message.ToString());
                Thread.CurrentThread.Abort();
                return;
            }
        }
        /// <summary>
        /// Must be set before Execute whenever an object map has Verify="True", because
        /// ProcessObjects calls CheckRow through it.
        /// </summary>
        public IRosterVerifier Verifier
        {
            get { return m_ver; }
            set { m_ver = value; }
        }

        /// <summary>
        /// Loads the configuration from a file and reads ImporterId into syncMethod. A missing
        /// file, bad XML or a non-integer ImporterId is logged, kept in LastError and reported as
        /// false. For example ImporterId="7" gives syncMethod 7, while a missing attribute yields
        /// an empty string that int.Parse rejects.
        /// </summary>
        public bool Prepare(String configFile)
        {
            try
            {
                cFile = configFile;
                m_config = new XmlDocument();
                m_config.Load(configFile);
                syncMethod = int.Parse(m_config.DocumentElement.GetAttribute("ImporterId"));

            }
            catch (Exception ex)
            {
                string titleRes = "Error during initialization";
                string msgRes = "An error has occurred during the initialization of the data importer." +
                                "\r\n\r\nException\r\n\r\n" + ex.ToString();
                _context.LogData(titleRes + ". " + msgRes);
                m_last = ex;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Works like the file overload but takes a document already loaded and leaves cFile as it
        /// was. A later Save therefore writes to the path from the last Prepare(String), or to an
        /// empty path after CleanUp, which Save reports as false.
        /// </summary>
        public bool Prepare(XmlDocument config)
        {
            try
            {
                m_config = config;
                syncMethod = int.Parse(m_config.DocumentElement.GetAttribute("ImporterId"));

            }
            catch (Exception ex)
            {
                string titleRes = "Error during initialization";
                string msgRes = "An error has occurred during the initialization of the data importer." +
                                "\r\n\r\nException\r\n\r\n" + ex.ToString();
                _context.LogData(titleRes + ". " + msgRes);
                m_last = ex;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Resets per-run state so the importer can be prepared again; enumAssembly, campusIds,
        /// masters and the context are left untouched, and the method returns true in every case.
        /// </summary>
        public bool CleanUp()
        {
            asm = null;
            sys = null;

            cFile = String.Empty;
            m_config = null;
            syncMethod = 0;
            preparedTypes.Clear();
            workingValue = null;
            prevKeys.Clear();
            syncTypes.Clear();

            knownHashes.Clear();

            _context.LogData("Clean Up");

            return true;
        }

        public bool Create(String configFile, int importerId)
        {


            return true;
        }

        /// <summary>
        /// Writes m_config back to cFile; any failure, including a null configuration or an empty
        /// path, is logged, kept in LastError and yields false.
        /// </summary>
        public bool Save()
        {
            try
            {
                m_config.Save(cFile);
                return true;
            }
            catch (Exception ex)
            {
                string titleRes = "Error during saving the confiruation";
                string msgRes = "An error has occurred during the saving of the configuration." +
                                "\r\n\r\nException\r\n\r\n" + ex.ToString();
                _context.LogData(titleRes + ". " + msgRes);
                m_last = ex;

            }

            return false;

        }

        public Exception LastError
        {
            get { return m_last; }
        }
        public virtual SyncMode SynchronizationMode
        {
            get
            {
                return SyncMode.Organization;
            }
        }
        /// <summary>
        /// Boolean.Parse accepts True or False in any case; a missing attribute yields an empty
        /// string and throws FormatException, and AllowChangeSet below behaves the same.
        /// </summary>
        public bool AllowFullCompare
        {
            get
            {
                return Boolean.Parse(m_config.DocumentElement.GetAttribute("AllowFullCompare"));
            }
        }
        public bool AllowChangeSet
        {
            get
            {
                return Boolean.Parse(m_config.DocumentElement.GetAttribute("AllowChangeSet"));
            }
        }
        public virtual string ImporterName
        {
            get
            {
                return "Schema Data Importer";
            }
        }
        /// <summary>
        /// Returns an empty string when the attribute is missing.
        /// </summary>
        public string ConfiguredName
        {
            get
            {
                return m_config.DocumentElement.GetAttribute("ConfiguredName");
            }
        }
        /// <summary>
        /// Parses the attribute again on each read instead of using syncMethod, so changes made to
        /// m_config show up here.
        /// </summary>
        public int ImporterId
        {
            get
            {
                return int.Parse(m_config.DocumentElement.GetAttribute("ImporterId"));
            }
        }
        /// <summary>
        /// Only the exact text False turns verbosity off; a missing attribute, false in lower case
        /// or any other text counts as true, and ProcessSource copies this into the debug flag.
        /// </summary>
        public Boolean Verbose
        {
            get
            {
                if (m_config.DocumentElement.GetAttribute("Verbose") == "False")
                    return false;
                else
                    return true;
            }
        }

        public RosterImporterConfigControl GetConfigurationControl()
        {
            return null;
        }

        /// <summary>
        /// Builds the header by hand: user name and password joined by a colon, encoded with the
        /// platform default code page and then Base64, so user a with password b gives Basic YTpi.
        /// </summary>
        public void SetBasicAuthHeader(WebRequest req, String userName, String userPassword)
        {

            string authInfo = userName + ":" + userPassword;
            authInfo = Convert.ToBase64String(Encoding.Default.GetBytes(authInfo));
            req.Headers["Authorization"] = "Basic " + authInfo;


        }


        /// <summary>
        /// Fetches the campus list from the remote roster page with action=GetCampuses and rebuilds
        /// _context.Campuses from it. Each child of the reply's root must carry CampusId, LocalId,
        /// StateId and Name attributes; a missing attribute, a non-integer CampusId or a network
        /// error goes to the catch block. Being virtual, a subclass can supply campuses another
        /// way.
        /// </summary>
        protected virtual Campuses GetCampuses()
        {

            // The context's list is replaced before the request, so after a failure it does not
            // hold the previous run's campuses.
            _context.Campuses = new Campuses();
            try
            {

                string svrUser = ConfigurationManager.GetOrganizationVariable("ServerUsername");
                string svrPass = ConfigurationManager.GetOrganizationVariable("ServerPassword");
                string svrName = ConfigurationManager.GetOrganizationVariable("ServerName");


                ASCIIEncoding encoding = new ASCIIEncoding();
                string arguments;
                String data;

                Byte[] byteData;

                arguments = "action=GetCampuses";

                data = arguments;
                byteData = encoding.GetBytes(data);

                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create("https://" + svrName + "/webmanager/roster/remoteroster.aspx");
                req.Proxy = ConfigurationManager.DefaultProxy();
                SetBasicAuthHeader(req, svrUser.Trim(), svrPass.Trim());
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = byteData.Length;

                Stream stPost = req.GetRequestStream();
                stPost.Write(byteData, 0, byteData.Length);
                stPost.Flush();
                stPost.Close();

                HttpWebResponse rsp = (HttpWebResponse)req.GetResponse();

                XmlDocument doc = new XmlDocument();
                doc.LoadXml("<document />");
                System.IO.StreamReader sr = new System.IO.StreamReader(rsp.GetResponseStream());
                string returnXml = sr.ReadToEnd();
                doc.LoadXml(returnXml);

                int xCampusId = 0;
                string xLocalId = string.Empty;
                string xStateId = string.Empty;
                string xName = string.Empty;

                // Each child node is cast to XmlElement, so a comment node in the reply raises
                // InvalidCastException and ends in the catch block.
                foreach (XmlElement xeCampus in doc.DocumentElement.ChildNodes)
                {
                    xCampusId = Convert.ToInt32(xeCampus.Attributes.GetNamedItem("CampusId").Value);
                    xLocalId = xeCampus.Attributes.GetNamedItem("LocalId").Value;
                    xStateId = xeCampus.Attributes.GetNamedItem("StateId").Value;
                    xName = xeCampus.Attributes.GetNamedItem("Name").Value;

                    Campus cmps = new Campus
                    {
                        CampusId = xCampusId,
                        LocalCampusId = xLocalId,
                        StateCampusId = xStateId,
                        Name = xName
                    };

                    _context.Campuses.Add(cmps);

                }

                _context.LogData("All Campuses retrieved");

                rsp.Close();





            }
            catch (Exception ex)
            {
                // Records the failure and logs it with a hint about network filtering; this
                // console line is written whatever _outputToConsole says.
                m_last = ex;
                Console.WriteLine(ex.ToString());
                // Should log the exception, for troubleshooting.
                _context.LogData("Exception occured when pulling campus info.  Need to check for content filter possibly blocking access to dormevik site. Error: " + ex.Message.ToString());
                Thread.CurrentThread.Abort();
                return null;
            }

            return _context.Campuses;
        }

        /// <summary>
        /// Runs one full import. It loads campuses and builds the campus id map, then processes
        /// each child of the configuration root as a data source in document order, stopping at the
        /// first failure. On failure it logs, sends LastError to the server through
        /// ExceptionNotification and returns false; FinalizeHashes runs only when every source
        /// succeeds.
        /// </summary>
        public bool Execute(ImportType importType)
        {


            DateTime StartSync = DateTime.Now;




            if (_outputToConsole) Console.WriteLine("Start Time - " + StartSync.ToLongTimeString());


            // Campuses must be loaded before any source, because the Campus command resolves local
            // campus codes through campusIds.
            _context.Campuses = GetCampuses();

            campusIds = new Dictionary<string, int>();
            // When two campuses share a LocalCampusId the first one returned by the server wins;
            // for example LocalId 001 on campuses 5 and 9 maps 001 to 5.
            foreach (Campus cmps in _context.Campuses)
            {
                if (!campusIds.ContainsKey(cmps.LocalCampusId))
                    campusIds.Add(cmps.LocalCampusId, cmps.CampusId);
            }




            // districtName is used only for the console line: DistrictName when it is not empty,
            // otherwise ServerName, so with DistrictName empty and ServerName host1 it prints
            // host1.
            string districtName = "LOCALHOST";
            string districtNameFromConfig = ConfigurationManager.GetOrganizationVariable("DistrictName") != "" ? ConfigurationManager.GetOrganizationVariable("DistrictName") : "";
            string serverFromConfig = ConfigurationManager.GetOrganizationVariable("ServerName") != "" ? ConfigurationManager.GetOrganizationVariable("ServerName") : "";
            districtName = districtNameFromConfig != "" ? districtNameFromConfig : ConfigurationManager.GetOrganizationVariable("ServerName");
            // Each child element is one data source, and that element's own children are its
            // object maps.
            foreach (XmlElement cfg in m_config.DocumentElement.ChildNodes)
            {

                if (_outputToConsole) Console.WriteLine("Processing District : " + districtName);

                if (_writeDebugToConsole) Console.WriteLine("Processing DataSource : " + cfg.Name);



                if (!ProcessSource(cfg, Verbose))
                {

                    string titleRes2 = "Error processing a data source";
                    string msgRes2 = "An error has occurred processing " + cfg.Name;
                    _context.LogData(titleRes2 + ". " + msgRes2);

                    // Reports the stored LastError to the remote server before returning, so the
                    // remaining sources are not processed.
                    ExceptionNotification(this.LastError.ToString());
                    if (_outputToConsole) Console.WriteLine("Sent Email!");
                    return false;
                }

            }
            // Runs once after all sources, so each prepared type is finished once even when
            // several sources share it.
            FinalizeHashes();

            DateTime EndSync = DateTime.Now;
            // Only the hours, minutes and seconds components are printed, so a run of 25 hours
            // shows as 1 Hours.
            TimeSpan SyncTime = EndSync.Subtract(StartSync);
            if (_outputToConsole)
            {
                Console.WriteLine("End Time   - " + EndSync.ToLongTimeString());
                Console.WriteLine("Total Time - " + SyncTime.Hours.ToString() + " Hours " + SyncTime.Minutes.ToString() + " Minutes " + SyncTime.Seconds.ToString() + " Seconds");
            }

            return true;
        }

        /// <summary>
        /// Handles one data source element. It sets debug output from the Verbose flag, resolves
        /// the assemblies used by reflection, builds and connects the source, prepares every mapped
        /// type, then streams rows. For each row the maps run in document order, so a map that
        /// fills a masters slot must come before the maps that read it. Any exception is reported
        /// and logged and yields false.
        /// </summary>
        private bool ProcessSource(XmlElement dataSource, bool writeDebugToConsole)
        {
            _writeDebugToConsole = writeDebugToConsole;
            try
            {

                // Resolved on every source rather than once, so asm and sys are set again after
                // CleanUp cleared them.
                asm = Assembly.GetExecutingAssembly();
                enumAssembly = Assembly.GetAssembly(typeof(GradeLevel));
                sys = Assembly.GetAssembly(typeof(String));

                // Create a DataSourceClass and connect it.

                IDataSource source = _context.DataSourceFactory.Create(dataSource, _writeDebugToConsole);
                // A failed connection stores the source's own error as LastError.
                if (!source.Connect())
                {

                    string titleRes2 = "Error connecting to data source";
                    string msgRes2 = "An error has occurred while connecting to the data source.";
                    ExceptionManager.ReportException(source.LastError);
                    _context.LogData(titleRes2 + ". " + msgRes2);
                    m_last = source.LastError;
                    return false;
                }

                // Clear all known hashes.
                foreach (XmlElement objMap in dataSource.ChildNodes)
                {
                    // Prepares each mapped type before the first row, so StartImport has run
                    // before any object of that type is updated.
                    ClearNewHashes(objMap);
                }
                int objCount = 0;
                // Read moves to the next row and returns false at the end; an empty source
                // processes no rows but its types are still prepared.
                while (source.Read())
                {
                    foreach (XmlElement objMap in dataSource.ChildNodes)
                    {
                        // One failing map ends the whole source at once: later rows are not read
                        // and Disconnect is not called.
                        if (!ProcessObjects(objMap, source))
                        {
                            string titleRes = "Error processing an object";
                            _context.LogData(titleRes + ". " + source.LastError);
                            return false;
                        }
                    }
                    objCount++;
                    // Prints a progress line every 1000 rows, for example after rows 1000, 2000
                    // and 3000.
                    if (objCount % 1000 == 0)
                    {
                        if (_outputToConsole) Console.WriteLine(objCount.ToString() + " Objects Processed...");
                    }
                }

                foreach (XmlElement objMap in dataSource.ChildNodes)
                {
                    // After the last row this only resolves each map's cached type through
                    // GetSyncType, creating it if it is not cached yet.
                    WritePendingHashes(objMap);
                }

                if (!source.Disconnect())
                {

                    string titleRes2 = "Error disconnecting from data source";
                    _context.LogData(titleRes2 + ". " + source.LastError);
                    m_last = source.LastError;
                    return false;
                }




            }
            catch (Exception ex)
            {
                // Catches reflection, conversion and source errors from the steps above, reports
                // them and logs the full exception text.
                string titleRes = "Error during processing student information";
                string msgRes = "An error has occurred processing student information." +
                                "\r\n\r\nException\r\n\r\n" + ex.ToString();
                ExceptionManager.ReportException(ex);
                _context.LogData(titleRes + ". " + msgRes);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles one object map for the current row. It checks the map's If attribute, optionally
        /// verifies the row, computes the record key, then loads the existing record or creates a
        /// new one and applies the map. Skipped rows also return true; false comes only from a
        /// caught exception, which is stored in LastError.
        /// </summary>
        private bool ProcessObjects(XmlElement objMap, IDataSource source)
        {
            try
            {

                //First, determine if the "If" condition is not met, then skip the entire object processing.
                bool meetsConditions = true;

                // If holds comma-separated checks split on colons: X:field passes when the field
                // is not empty, V:field:value on equality, VX:field:value on inequality, and a
                // bare field name or number when it is not empty. A field that parses as an
                // integer is read by column index, otherwise by name. Passing checks combine by
                // OR, and a passing VX stops the loop at once; M:field never passes alone, and a
                // non-empty M field forces false and stops. For example If="X:3,V:Grade:12" passes
                // when column 3 is not empty or Grade equals 12.
                if (objMap.GetAttribute("If") != string.Empty)
                {
                    meetsConditions = false;

                    // RemoveEmptyEntries drops empty items, so a trailing comma as in X:3, adds no
                    // check.
                    string[] ifs = objMap.GetAttribute("If").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string check in ifs)
                    {
                        string[] checkParts = check.Split(new char[] { ':' });

                        // Check for X, this will return True if the field is NOT empty.
                        if (checkParts[0] == "X")
                        {
                            int fieldNum = 0;
                            if (int.TryParse(checkParts[1], out fieldNum))
                            {
                                if (source.GetString(fieldNum) != string.Empty)
                                {

                                    meetsConditions = true;
                                }
                            }
                            else
                            {
                                if (source.GetString(checkParts[1]) != string.Empty)
                                {

                                    meetsConditions = true;
                                }
                            }

                            continue;
                        }
                        // Check for V, this will return True if the field value is equal to the check value.
                        if (checkParts[0] == "V")
                        {
                            int fieldNum = 0;
                            if (int.TryParse(checkParts[1], out fieldNum))
                            {
                                if (source.GetString(fieldNum) == checkParts[2])
                                    meetsConditions = true;
                            }
                            else
                            {
                                if (source.GetString(checkParts[1]) == checkParts[2])
                                    meetsConditions = true;
                            }


                            continue;
                        }
                        // Check for VX, this will return True if the field value is NOT equal to the check value.
                        if (checkParts[0] == "VX")
                        {
                            int fieldNum = 0;
                            if (int.TryParse(checkParts[1], out fieldNum))
                            {
                                if (source.GetString(fieldNum) != checkParts[2])
                                {
                                    meetsConditions = true;
                                    break;
                                }
                            }
                            else
                            {
                                if (source.GetString(checkParts[1]) != checkParts[2])
                                {
                                    meetsConditions = true;
                                    break;
                                }
                            }
                            continue;
                        }
                        // Check for M, this will return True if the field IS empty.
                        if (checkParts[0] == "M")
                        {
                            int fieldNum = 0;
                            if (int.TryParse(checkParts[1], out fieldNum))
                            {
                                if (source.GetString(fieldNum) != string.Empty)
                                {
                                    meetsConditions = false;
                                    break;
                                }
                            }
                            else
                            {
                                if (source.GetString(checkParts[1]) != string.Empty)
                                {
                                    meetsConditions = false;
                                    break;
                                }
                            }
                            continue;
                        }

                        // Otherwise, this will return True if the named field is NOT empty.
                        int fieldNum2 = 0;
                        if (int.TryParse(checkParts[0], out fieldNum2))
                        {
                            if (source.GetString(fieldNum2) != string.Empty)
                            {
                                meetsConditions = true;
                            }
                        }
                        else
                        {
                            if (source.GetString(checkParts[0]) != string.Empty)
                            {
                                meetsConditions = true;
                            }
                        }



                    }
                    // A map whose conditions fail is skipped for this row but still counts as
                    // success, so the remaining maps run.
                    if (!meetsConditions)
                    {
                        if (_writeDebugToConsole) Console.WriteLine("Object Blank   --> null");
                        return true;
                    }


                }

                int objId = 0;
                string sisId = String.Empty;
                // The row hash is taken before any processing and later stored as the object's
                // ImporterId and in knownHashes.
                int currentHash = source.GetRowHash();

                //Verify mapped section if turned on.
                if (objMap.GetAttribute("Verify") == "True")
                {
                    // Runs only when Verify is exactly True, on every row that passed the If
                    // checks and before the key is computed.
                    Verifier.CheckRow(source, objMap);
                }


                // objId comes back as -1 for a skipped consecutive duplicate, as the stored
                // database id when the key is already known, or as 0 for a record not seen before.
                GetComputedSisId((XmlElement)objMap, objMap.GetAttribute("UniqueColumns"), source, out objId, out sisId);
                if (objId == -1)
                {
                    if (this.Verbose)
                        Console.WriteLine("Skipping duplicate...");
                    return true;
                }
                // The debug label only separates known records from new ones; both paths continue
                // to the lookup below.
                if (objId != 0)
                {
                    if (_writeDebugToConsole) Console.WriteLine("Duplicate      --> " + objMap.Name + " (" + objId.ToString() + ")");

                }
                else
                {
                    if (_writeDebugToConsole) Console.WriteLine("Object         --> " + objMap.Name + " (" + objId.ToString() + ")");
                }
                IDataSynchronized item = null;
                // A known id loads the existing record; otherwise a new instance of
                // DormeVik.Roster plus the map name is created by reflection, so the map name must
                // match a class there.
                if (objId > 0)
                    item = _context.LookupRosterItem(objId, objMap.Name);

                else
                {


                    item = (IDataSynchronized)asm.CreateInstance("DormeVik.Roster." + objMap.Name, true, BindingFlags.CreateInstance, null, null, null, null);


                }

                // Setting SisId before ModifyObject lets the commands and UpdateKnownHash see the
                // computed key.
                item.SisId = sisId.ToUpper();

                ModifyObject(item, objMap, source, currentHash);
            }
            catch (Exception ex)
            {
                ExceptionManager.ReportException(ex);
                _context.LogData("An error occurred in ProcessObjects().  See Exceptions folder for details." + ex?.ToString());
                m_last = ex;
                return false;
            }

            return true;

        }

        /// <summary>
        /// Applies a map to one object. It stamps the object with the row hash, registers it as a
        /// master if asked, runs the map's commands on it, sends it to the matching RosterUpdater
        /// method, then records it in the context lookup and in knownHashes. An ObjectId still 0
        /// after the update is treated as not saved.
        /// </summary>
        private void ModifyObject(IDataSynchronized obj, XmlElement objMap, IDataSource source, int currentHash)
        {
            obj.ImporterId = currentHash;

            // Registered before the commands run, so the slot already holds this object while its
            // own commands execute; the Master value must parse as 0 to 3.
            if (objMap.GetAttribute("Master") != string.Empty)
            {
                int master = int.Parse(objMap.GetAttribute("Master"));
                masters[master] = obj;
            }

            // Process commands.
            ProcessCommands(obj, objMap, objMap, source);

            BulkUpdate(obj);

            if (obj.ObjectId == 0)
            {
                if (Verbose)
                    Console.WriteLine("Object not saved, missing information.");
                // Blanking the previous key lets an identical next row be tried again instead of
                // being skipped as a duplicate of a record that was never saved.
                prevKeys[objMap.Name] = string.Empty;
            }

            // The lookup key is the class name followed by the id, so ObjectClass Student with
            // ObjectId 42 gives Student42; unsaved objects of one class all share the key ending
            // in 0.
            string lookupId = obj.ObjectClass + obj.ObjectId.ToString();
            _context.AddLookup(lookupId, obj);
            // UpdateKnownHash returns early for id 0, so an unsaved object gets no hash entry.
            UpdateKnownHash(obj.SisId.ToUpper(), obj.ObjectId, currentHash, objMap.Name);
        }

        /// <summary>
        /// Dispatches on the runtime type; an object of any other type is not sent to the updater,
        /// and the first matching case wins if one of these types derives from another.
        /// </summary>
        private void BulkUpdate(object obj)
        {
           switch (obj)
            {
                case StaffMember s:
                    _context.RosterUpdater.UpdateStaff(s);
                    break;
                case Student s:
                    _context.RosterUpdater.UpdateStudent(s);
                    break;
                case Section s:
                    _context.RosterUpdater.UpdateSection(s);
                    break;
                case RosterEntry r:
                    _context.RosterUpdater.UpdateRosterEntry(r);
                    break;
                case Course c:
                    _context.RosterUpdater.UpdateCourse(c);
                    break;
                case Term t:
                    _context.RosterUpdater.UpdateTerm(t);
                    break; 
            }
        }

        /// <summary>
        /// Interprets the child elements of command against obj in document order, recursing into
        /// nested elements. Leaf commands such as Source, Default, Master and Lookup produce a
        /// value in workingValue; container commands such as Property, Field, Add and Campus run
        /// their children first and then consume that value. Members and types are reached by
        /// reflection, so names in the configuration must match real properties, fields and
        /// classes.
        /// </summary>
        private void ProcessCommands(object obj, XmlElement command, XmlElement objMap, IDataSource source)
        {
            bool processNextCommand = true;
            foreach (XmlElement xe in command.ChildNodes)
            {
                // processNextCommand is cleared only by a matching Value, so inside a Translate
                // the first Value whose In matches wins and the later siblings are not run.
                if (!processNextCommand)
                {
                    break;
                }
                bool commandTrue = true;

                //First, determine if the "If" condition is not met, then skip the entire command processing.
                if (xe.GetAttribute("If") != string.Empty)
                {
                    // Command checks use the same syntax as map checks plus L, LS and SV; a
                    // failing check only prints a debug line, the command is then skipped by the
                    // commandTrue test below, and later siblings still run.
                    commandTrue = false;

                    string[] ifs = xe.GetAttribute("If").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string check in ifs)
                    {
                        string[] checkParts = check.Split(new char[] { ':' });

                        // Check for X, this will return True if the field is NOT empty.
                        if (checkParts[0] == "X")
                        {
                            int fieldNum = 0;
                            if (int.TryParse(checkParts[1], out fieldNum))
                            {
                                if (source.GetString(fieldNum) != string.Empty)
                                    commandTrue = true;
                            }
                            else
                            {
                                if (source.GetString(checkParts[1]) != string.Empty)
                                    commandTrue = true;
                            }

                            continue;
                        }
                        // Check for V, this will return True if the field value is equal to the check value.
                        if (checkParts[0] == "V")
                        {
                            int fieldNum = 0;
                            if (int.TryParse(checkParts[1], out fieldNum))
                            {
                                if (source.GetString(fieldNum) == checkParts[2])
                                    commandTrue = true;
                            }
                            else
                            {
                                if (source.GetString(checkParts[1]) == checkParts[2])
                                    commandTrue = true;
                            }




                            continue;
                        }
                        // Check for VX, this will return True if the field value is NOT equal to the check value.
                        if (checkParts[0] == "VX")
                        {
                            int fieldNum = 0;
                            if (int.TryParse(checkParts[1], out fieldNum))
                            {
                                if (source.GetString(fieldNum) != checkParts[2])
                                {
                                    commandTrue = true;
                                    break;
                                }
                            }
                            else
                            {
                                if (source.GetString(checkParts[1]) != checkParts[2])
                                {
                                    commandTrue = true;
                                    break;
                                }
                            }
                            continue;
                        }
                        // Check for M, this will return True if the field IS empty.
                        if (checkParts[0] == "M")
                        {
                            int fieldNum = 0;
                            if (int.TryParse(checkParts[1], out fieldNum))
                            {
                                if (source.GetString(fieldNum) != string.Empty)
                                {
                                    commandTrue = false;
                                    break;
                                }
                            }
                            else
                            {
                                if (source.GetString(checkParts[1]) != string.Empty)
                                {
                                    commandTrue = false;
                                    break;
                                }
                            }
                            continue;
                        }

                        // Check for L, this will return True when string is longer than X characters.
                        if (checkParts[0] == "L")
                        {
                            int fieldNum = 0;
                            if (int.TryParse(checkParts[1], out fieldNum))
                            {

                                // With a numeric column, L:field:n passes when the text is longer
                                // than n characters, so L:4:5 passes when column 4 holds ABCDEF,
                                // which has length 6.
                                if (source.GetString(fieldNum).Length > int.Parse(checkParts[2]))
                                {
                                    commandTrue = true;

                                }
                            }
                            else
                            {
                                if (source.GetString(checkParts[1]).Length > int.Parse(checkParts[2]))
                                {
                                    commandTrue = false;

                                }
                            }

                            continue;
                        }

                        // Check for LS, this will return True when string value converted to int is greater than X digit.
                        // Skipping all dashes to keep bad data in id field from not working.
                        if (checkParts[0] == "LS")
                        {
                            int fieldNum = 0;
                            int intValue = 0;

                            if (int.TryParse(checkParts[1], out fieldNum))
                            {

                                string impValue = "";
                                // Dashes are removed before parsing, so 12-34 becomes 1234 and
                                // LS:2:1000 passes; a value made only of dashes, or an empty one,
                                // counts as 0, and text that still fails to parse leaves intValue
                                // at 0.
                                if (source.GetString(fieldNum).Replace('-'.ToString(), "") == "")
                                    impValue = '0'.ToString();
                                else if (source.GetString(fieldNum) == "")
                                    impValue = '0'.ToString();
                                else
                                    impValue = source.GetString(fieldNum).Replace('-'.ToString(), "");

                                int.TryParse(impValue, out intValue);

                                if (intValue > int.Parse(checkParts[2]))
                                {
                                    commandTrue = true;

                                }
                            }
                            else
                            {
                                if (source.GetString(checkParts[1]) != string.Empty)
                                {
                                    commandTrue = false;

                                }
                            }

                            continue;
                        }

                        // Check for SV, this will return True if the field contains the value.
                        if (checkParts[0] == "SV")
                        {
                            int fieldNum = 0;
                            if (int.TryParse(checkParts[1], out fieldNum))
                            {
                                // Contains is an ordinal, case-sensitive match, so SV:5:Mid passes
                                // for Midtown but not for MIDTOWN.
                                if (source.GetString(fieldNum).Contains(checkParts[2]))
                                    commandTrue = true;
                            }
                            else
                            {
                                if (source.GetString(checkParts[1]).Contains(checkParts[2]))
                                    commandTrue = true;
                            }




                            continue;
                        }

                    }
                    if (!commandTrue)
                    {
                        if (_writeDebugToConsole) Console.WriteLine("               Skip Command   --> ");
                    }


                }

                string cmd = xe.Name;

                // An Object of type DormeVik.Campus is handled as a Campus lookup rather than
                // being constructed.
                if (cmd == "Object" && xe.GetAttribute("Type") == "DormeVik.Campus")
                    cmd = "Campus";

                // This rewrites the configuration element itself, so later rows see CampusId and a
                // later Save writes the changed name.
                if (cmd == "Property" && xe.GetAttribute("Name") == "Campus")
                    xe.SetAttribute("Name", "CampusId");
                if (commandTrue)
                {
                    switch (cmd)
                    {
                        case "Value":
                            //Iterate through each value and check the working value against it
                            if (workingValue.ToString() == xe.GetAttribute("In"))
                            {
                                // On a match, Out is converted to the System type named by the
                                // parent element's Type, so with parent Type Int32, In A and Out 1
                                // a working value of A becomes the integer 1; without a match
                                // workingValue is left as it was.
                                Type obType = sys.GetType("System." + ((XmlElement)xe.ParentNode).GetAttribute("Type"), true, true);
                                workingValue = Convert.ChangeType(xe.GetAttribute("Out"), obType);
                                processNextCommand = false;
                            }
                            break;
                        case "Property":
                            //Set the value of the property to the processed command
                            Type objType = obj.GetType();
                            // The property is found case-insensitively, public or not. Its current
                            // value is passed as the target of the nested commands, so a
                            // Collection or Update inside can act on that existing object; the
                            // resulting workingValue is then written only when the property has a
                            // setter.
                            PropertyInfo prop = objType.GetProperty(xe.GetAttribute("Name"), BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                            object propObj = prop.GetValue(obj, null);
                            ProcessCommands(propObj, xe, objMap, source);
                            if (prop.CanWrite)
                            {
                                // Convert.ChangeType converts IConvertible values, so the string
                                // 12 becomes 12 for an Int32 property; a null workingValue for a
                                // value-type property throws InvalidCastException.
                                prop.SetValue(obj, Convert.ChangeType(workingValue, prop.PropertyType), null);

                                try { if (_writeDebugToConsole) Console.WriteLine("               Set Property   --> " + xe.GetAttribute("Name") + " = " + workingValue.ToString()); }
                                catch (Exception ex) { Console.WriteLine(ex.Message); }
                            }

                            // Reset so the next sibling command does not start from this
                            // property's value.
                            workingValue = null;
                            break;
                        case "Field":
                            //Set the value of the field to the processed command
                            FieldInfo field2 = obj.GetType().GetField(xe.GetAttribute("Name"), BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                            object fieldObj = field2.GetValue(obj);
                            ProcessCommands(fieldObj, xe, objMap, source);

                            // Unlike Property, the field receives workingValue as it is, with no
                            // conversion to the field's type.
                            field2.SetValue(obj, workingValue);

                            if (_writeDebugToConsole) Console.WriteLine("               Set Field      --> " + xe.GetAttribute("Name") + " = " + workingValue.ToString());
                            workingValue = null;
                            break;
                        case "Translate":
                            //Process the next command
                            ProcessCommands(obj, xe, objMap, source);
                            break;
                        case "FixCase":
                            //Process the next command
                            ProcessCommands(obj, xe, objMap, source);
                            // The nested commands must leave a string here; the cast fails for any
                            // other type.
                            workingValue = StringFilter.CleanName((string)workingValue);
                            break;
                        case "Collection":
                            Type collType = obj.GetType();
                            PropertyInfo dynProp = collType.GetProperty(xe.GetAttribute("Name"), BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                            // The property must return a CollectionBase; the nested Clear and Add
                            // commands then act on that collection rather than on the roster item.
                            CollectionBase collection = (CollectionBase)dynProp.GetGetMethod().Invoke(obj, null);
                            if (_writeDebugToConsole) Console.WriteLine("               Collection     --> " + xe.GetAttribute("Name"));
                            ProcessCommands(collection, xe, objMap, source);
                            workingValue = null;
                            break;
                        case "Clear":
                            // Valid only when the current target is a CollectionBase, which holds
                            // inside a Collection command.
                            CollectionBase clrCollection = (CollectionBase)obj;
                            clrCollection.Clear();

                            if (_writeDebugToConsole) Console.WriteLine("                              Clear --> ");
                            workingValue = null;
                            break;
                        case "Add":
                            //Process the next command
                            ProcessCommands(obj, xe, objMap, source);

                            // Calls the target's public Add method found by name; a type with
                            // several Add overloads makes GetMethod throw AmbiguousMatchException.
                            MethodInfo method = obj.GetType().GetMethod("Add");
                            method.Invoke(obj, new object[] { workingValue });

                            if (_writeDebugToConsole) Console.WriteLine("                              Add   --> " + workingValue.ToString());
                            workingValue = null;
                            break;
                        case "Campus":
                            // A string result is treated as a local campus code, looked up in
                            // campusIds and then by a linear scan of _context.Campuses, and an
                            // unknown code gives 0. An Int32 is taken as the campus id itself, and
                            // any other type also ends as 0. For example code 041 mapped to campus
                            // 12 yields 12.
                            int LookupCampusId = 0;

                            //First we need to process our nested commands.
                            ProcessCommands(obj, xe, objMap, source);

                            //Now we need to check what type of value we got and act appropiately.
                            if (workingValue is string)
                            {
                                if (campusIds.ContainsKey((string)workingValue))
                                {
                                    LookupCampusId = campusIds[(string)workingValue];
                                }
                                else
                                {
                                    // Fallback on inefficient search.
                                    foreach (Campus cmps in _context.Campuses)
                                    {
                                        if (cmps.LocalCampusId == (string)workingValue)
                                        {
                                            LookupCampusId = cmps.CampusId;
                                            break;
                                        }
                                    }
                                }
                                
                            }
                            else if (workingValue is Int32)
                            {
                                // We will assume that they used the CampusIdPattern.
                                LookupCampusId = (Int32)workingValue;
                            }
                            //Now we can set the value of working value to our campus id.
                            workingValue = LookupCampusId;
                            if (_writeDebugToConsole) Console.WriteLine("                              Set Campus  --> " + LookupCampusId.ToString());

                            break;
                        case "Object":
                            // When Args is anything but False, the nested commands produce one
                            // constructor argument and the type is created with it; with Args
                            // False a parameterless instance is made and the nested commands
                            // configure it. Type names resolve case-insensitively in the executing
                            // assembly only, and an unknown name yields null.
                            object newObj = null;
                            if (xe.GetAttribute("Args") != "False")
                            {
                                ProcessCommands(obj, xe, objMap, source);
                                newObj = asm.CreateInstance(xe.GetAttribute("Type"), true, BindingFlags.CreateInstance, null, new object[] { workingValue }, null, null);
                            }
                            else
                            {
                                newObj = asm.CreateInstance(xe.GetAttribute("Type"), true, BindingFlags.CreateInstance, null, null, null, null);
                                ProcessCommands(newObj, xe, objMap, source);
                            }

                            workingValue = newObj;

                            break;

                        case "SubString":
                            // Keeps the text after the first occurrence of Char, so Char - turns
                            // 12-34 into 34; when Char does not occur, IndexOf gives -1 and the
                            // whole string is kept.
                            workingValue = ((string)workingValue).Substring(((string)workingValue).IndexOf(xe.GetAttribute("Char")) + 1);
                            break;
                        case "Replace":
                            workingValue = ((string)workingValue).Replace(xe.GetAttribute("Match"), xe.GetAttribute("Value"));
                            break;
                        case "TrimEnd":
                            // Drops Length characters from the end, so Length 2 turns ABCDE into
                            // ABC; a Length greater than the string's length throws
                            // ArgumentOutOfRangeException.
                            workingValue = ((string)workingValue).Substring(0, ((string)workingValue).Length - int.Parse(xe.GetAttribute("Length")));
                            break;
                        case "Lookup":
                            // Finds the map named by Type among the grandchildren of the
                            // configuration root, that is, any object map of any data source. It
                            // then computes that map's key from this command's UniqueColumns,
                            // using the map's UniqueCompare and SkipDuplicate settings. The result
                            // is the known database id, 0 for an unknown key, or -1 when
                            // SkipDuplicate matches the map's last stored key.
                            XmlElement objXE = (XmlElement)objMap.OwnerDocument.SelectSingleNode("/*/*/" + xe.GetAttribute("Type"));

                            int objId = 0; string sisId;
                            GetComputedSisId(objXE, xe.GetAttribute("UniqueColumns"), source, out objId, out sisId);
                            workingValue = objId;
                            break;
                        case "Master":
                            // Slots keep their object from earlier rows until a master map
                            // overwrites them, so a slot not filled in this row returns the
                            // previous row's id, while a slot never filled is null and throws.
                            int position = int.Parse(xe.GetAttribute("Position"));
                            IDataSynchronized sync = masters[position];

                            workingValue = sync.ObjectId;
                            break;
                        case "Enum":
                            ProcessCommands(obj, xe, objMap, source);
                            // The enum type is resolved by a case-insensitive name in the assembly
                            // holding GradeLevel; Enum.Parse then matches names case-sensitively
                            // and also accepts a numeric string such as 3 as the underlying value.
                            Type pType = enumAssembly.GetType(xe.GetAttribute("Type"), true, true);
                            workingValue = Enum.Parse(pType, workingValue.ToString());
                            break;
                        case "Source":
                            // GetSourceValue stores its result in workingValue itself, so the
                            // return value is not needed here.
                            GetSourceValue(xe, source);
                            break;
                        case "Append":
                            string appendTo = workingValue.ToString();
                            // The left operand is evaluated before GetSourceValue overwrites
                            // workingValue, so the current text comes first: A followed by a
                            // column value of 7 gives A7.
                            workingValue = workingValue?.ToString() + GetSourceValue(xe, source).ToString();
                            break;
                        case "Default":
                            // Converts the element's inner text to the System type named by Type,
                            // so Type Int32 with text 5 gives the integer 5, and Type Boolean with
                            // True gives true.
                            Type defType = sys.GetType("System." + xe.GetAttribute("Type"), true, true);

                            workingValue = Convert.ChangeType(xe.InnerText, defType);
                            break;
                        case "Update":
                            // Calls a parameterless public method named Update on the current
                            // target, passing no value.
                            MethodInfo updateMethod = obj.GetType().GetMethod("Update");
                            updateMethod.Invoke(obj, null);
                            break;
                    }
                }

            }
        }


        /// <summary>
        /// Reads one column of the current row into workingValue and returns it. An integer Column
        /// reads by index and any other value reads by name, while Type chooses the typed getter.
        /// If the getter throws, the value falls back to 0, an empty string, false,
        /// DateTime.MinValue or an empty byte array for that type. An unknown Type leaves
        /// workingValue unchanged.
        /// </summary>
        private object GetSourceValue(XmlElement command, IDataSource source)
        {
            // Checks to see how we want to get the information.
            int i = 0;

            if (int.TryParse(command.GetAttribute("Column"), out i))
            {
                try
                {
                    switch (command.GetAttribute("Type"))
                    {
                        case "Int32":
                            workingValue = source.GetInt32(i);
                            break;
                        case "String":
                            // Backslashes are removed only for String reads by index, so A\B
                            // becomes AB; reads by name keep them.
                            workingValue = source.GetString(i).Replace(@"\", "");
                            break;
                        case "Boolean":
                            workingValue = source.GetBoolean(i);
                            break;
                        case "Int16":
                            workingValue = source.GetInt16(i);
                            break;
                        case "Int64":
                            workingValue = source.GetInt64(i);
                            break;
                        case "DateTime":
                            workingValue = source.GetDateTime(i);
                            break;
                        case "Blob":
                            workingValue = source.GetBlob(i);
                            break;
                    }
                }
                catch
                {
                    switch (command.GetAttribute("Type"))
                    {
                        case "Int32":
                            workingValue = 0;
                            break;
                        case "String":
                            workingValue = String.Empty;
                            break;
                        case "Boolean":
                            workingValue = false;
                            break;
                        case "Int16":
                            workingValue = Convert.ToInt16(0);
                            break;
                        case "Int64":
                            workingValue = Convert.ToInt64(0);
                            break;
                        case "DateTime":
                            workingValue = DateTime.MinValue;
                            break;
                        case "Blob":
                            workingValue = new byte[0];
                            break;
                    }
                }
            }
            else
            {
                try
                {
                    switch (command.GetAttribute("Type"))
                    {
                        case "Int32":
                            workingValue = source.GetInt32(command.GetAttribute("Column"));
                            break;
                        case "String":
                            workingValue = source.GetString(command.GetAttribute("Column"));
                            break;
                        case "Boolean":
                            workingValue = source.GetBoolean(command.GetAttribute("Column"));
                            break;
                        case "Int16":
                            workingValue = source.GetInt16(command.GetAttribute("Column"));
                            break;
                        case "Int64":
                            workingValue = source.GetInt64(command.GetAttribute("Column"));
                            break;
                        case "DateTime":
                            workingValue = source.GetDateTime(command.GetAttribute("Column"));
                            break;
                        case "Blob":
                            workingValue = source.GetBlob(command.GetAttribute("Column"));
                            break;
                    }
                }
                catch
                {
                    switch (command.GetAttribute("Type"))
                    {
                        case "Int32":
                            workingValue = 0;
                            break;
                        case "String":
                            workingValue = String.Empty;
                            break;
                        case "Boolean":
                            workingValue = false;
                            break;
                        case "Int16":
                            workingValue = Convert.ToInt16(0);
                            break;
                        case "Int64":
                            workingValue = Convert.ToInt64(0);
                            break;
                        case "DateTime":
                            workingValue = DateTime.MinValue;
                            break;
                        case "Blob":
                            workingValue = new byte[0];
                            break;
                    }
                }
            }


            return workingValue;
        }

        /// <summary>
        /// Returns one cached instance per object map name, matched against ObjectClass. On a miss
        /// it creates DormeVik.Roster plus the map name by reflection, ignoring case, and caches
        /// it. If the new instance's ObjectClass differs from the map name, each later call misses
        /// and adds another instance.
        /// </summary>
        private IDataSynchronized GetSyncType(XmlElement objMap)
        {
            IDataSynchronized sync = null;

            if (syncTypes.Count > 0)
            {
                foreach (IDataSynchronized item in syncTypes)
                {
                    if (item.ObjectClass == objMap.Name)
                    {
                        sync = item;
                        break;
                    }
                }
            }

            if (sync == null)
            {
                sync = (IDataSynchronized)asm.CreateInstance("DormeVik.Roster." + objMap.Name, true);
                syncTypes.Add(sync);
            }

            return sync;
        }

        /// <summary>
        /// This method should be called prior to importing data.
        /// It prepares each object type for import once.
        /// </summary>
        /// <param name="objMap"></param>
        private void ClearNewHashes(XmlElement objMap)
        {

            // A map name that is not a DormeVik.Roster class fails here, before any rows are read.
            IDataSynchronized sync = GetSyncType(objMap);
            // Keyed by runtime type name, so two maps that resolve to the same class share one
            // StartImport call, which receives the importer id read by Prepare.
            if (preparedTypes.ContainsKey(sync.GetType().Name))
            {
                if (_writeDebugToConsole) Console.WriteLine("Already Prepared - " + objMap.Name);
            }
            else
            {
                if (_outputToConsole) Console.WriteLine("Prepare " + objMap.Name);
                _context.LogData("ClearNewHashes().  Prepare " + objMap.Name);

                sync.StartImport(syncMethod);
                preparedTypes.Add(sync.GetType().Name, sync);
            }
        }
        /// <summary>
        /// Stores the database id and row hash under the object type followed by the SisId, so type
        /// Student with SisId S1 uses the key StudentS1.
        /// </summary>
        private void UpdateKnownHash(string sisId, int objectId, int currentHash, string objectType)
        {
            if (objectId == 0)
                return;//The object is new and does not yet have a hashobject in memory

            DataSyncHash righthash;
            // An existing entry is read first, so any fields this method does not set keep their
            // stored values.
            if (knownHashes.ContainsKey(objectType + sisId))
            {
                righthash = (DataSyncHash)knownHashes[objectType + sisId];
            }
            righthash.SisId = sisId.ToUpper();
            righthash.ObjectType = objectType;
            righthash.DBId = objectId;
            righthash.CurrentHash = currentHash;
            knownHashes[objectType + sisId] = righthash;
        }
        /// <summary>
        /// Splits the column list on commas and returns one string per entry. A quoted entry is a
        /// literal, with every quote removed and its case kept; an integer entry reads that column
        /// index and any other entry reads that column name, both upper-cased. A failed read
        /// contributes an empty string, so "T",2,School gives T, then column 2 and the School
        /// column in upper case.
        /// </summary>
        private string[] GetArrayOfValuesForSisId(string colsString, IDataSource source)
        {
            string[] cols = colsString.Split(new char[] { ',' });
            List<String> ret = new List<String>();
            foreach (String col in cols)
            {
                if (col.StartsWith("\""))
                {
                    ret.Add(col.Replace("\"", ""));
                    continue;
                }
                int idx = 0;
                if (int.TryParse(col, out idx))
                {
                    try
                    {
                        ret.Add(source.GetString(idx).ToUpper()); //Digit must be an index
                    }
                    catch
                    {
                        ret.Add(string.Empty); //Digit must be an index
                    }
                }
                else
                {
                    try
                    {
                        ret.Add(source.GetString(col).ToUpper()); //String must be a field
                    }
                    catch
                    {
                        ret.Add(string.Empty); //String must be a field
                    }
                }
            }
            return ret.ToArray();
        }
        /// <summary>
        /// Builds the record key for a map and looks it up. With SkipDuplicate True, a row whose
        /// joined values equal the previous row's for the same map yields -1 and an empty key.
        /// Otherwise the values fill the map's UniqueCompare pattern, so {0}-{1} with A and 7 gives
        /// A-7, and the result is returned upper-cased; objId is the stored id for a known key,
        /// else 0. A placeholder beyond the number of values throws FormatException.
        /// </summary>
        private void GetComputedSisId(XmlElement objMap, string colsString, IDataSource source, out int objId, out string sisId)
        {
            objId = 0;

            IDataSynchronized sync = GetSyncType(objMap);
            string[] vals = GetArrayOfValuesForSisId(colsString, source);
            // The joined values cover only the UniqueColumns, so two rows that differ only in
            // other columns still count as duplicates.
            string nameVals = string.Join(",", vals); //Used for "Skip Duplicate"
            if (objMap.GetAttribute("SkipDuplicate") == "True")
            {
                if (prevKeys.ContainsKey(objMap.Name))
                {
                    string prevKey = prevKeys[objMap.Name];
                    bool dup = (prevKey == nameVals);
                    if (dup)
                    {
                        objId = -1;
                        sisId = string.Empty;
                        return;
                    }
                }
                // Each row replaces the stored key, so only consecutive rows are compared: keys A,
                // B, A do not skip the second A.
                prevKeys[objMap.Name] = nameVals;
            }

            string newSisId = string.Format(objMap.GetAttribute("UniqueCompare"), vals); //Used for creating unique values form columns
            sisId = newSisId.ToUpper();


            var key = sync.ObjectClass + newSisId;
            if (knownHashes.ContainsKey(key))
            {
                DataSyncHash objHash = (DataSyncHash)knownHashes[sync.GetType().Name + newSisId];
                objId = objHash.DBId;
            }

        }


        /// <summary>
        /// Only resolves the map's cached type, creating it if needed; no hash data is written
        /// here.
        /// </summary>
        private void WritePendingHashes(XmlElement objMap)
        {
            GetSyncType(objMap);
        }




        /// <summary>
        /// Logs one Finished line for each type prepared in this run; an exception while logging
        /// one type is reported and the loop goes on to the next.
        /// </summary>
        private void FinalizeHashes()
        {
            foreach (IDataSynchronized sync in preparedTypes.Values)
            {
                try
                {
                    if (_outputToConsole) Console.WriteLine("Finished " + sync.GetType().Name);
                    _context.LogData("Finished " + sync.GetType().Name);
                }
                catch (Exception ex)
                {
                    ExceptionManager.ReportException(ex);

                }
            }
        }

        /// <summary>
        /// Disposes only the context, including one the constructor created; configuration and
        /// caches are left for CleanUp.
        /// </summary>
        public void Dispose()
        {
            _context?.Dispose();
        }


    }
}
