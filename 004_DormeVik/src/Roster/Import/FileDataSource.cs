/*
 * Reads rows from a delimited text file as an IDataSource. Connect hands the configured settings
 * to a CsvReader, Read advances it one line at a time, and the Get accessors parse fields of the
 * current line by position or by header name. Connect may lower FieldCount while it retries, and
 * Columns later uses that lowered count. With IfExists set, failures in Connect and Disconnect are
 * swallowed and reported as success, and Read returns false while no reader exists, so a missing
 * file reads as an empty source. Columns is built once and cached for the life of the instance.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DormeVik.Data.CSV;

namespace DormeVik.Roster.Import
{
    public class FileDataSource:IDataSource
    {
        private bool              m_ifexists=false;
        private List<string>      m_cols=null;
        private string            m_filepath=string.Empty;
        private bool              m_parseheader=false;
        private bool              m_trim=false;
        /// <summary>
        /// Column count passed to CsvReader. Connect decrements it in place after each failed
        /// attempt, so afterwards it holds the count last tried.
        /// </summary>
        private int               m_fieldcount=0;
        private char              m_delimiter=',';
        /// <summary>
        /// The default quote character is an apostrophe, not a double quote.
        /// </summary>
        private char              m_quote='\'';
        /// <summary>
        /// Exact pattern used by GetDateTime, applied with the current culture.
        /// </summary>
        private string            m_dateformat="MM/dd/yyyy";
        private System.Exception  m_last=null;

        private CsvReader reader=null;
        
        public FileDataSource()
        {
        }

        [ConfigurableSetting(DisplayAs="File Path", Required=true)]
        public string FilePath
        {
        	get {return m_filepath;}
        	set {m_filepath=value;}
        }

        [ConfigurableSetting(DisplayAs="Only if File Exists", Required=false)]
        public bool IfExists
        {
        	get {return m_ifexists;}
        	set {m_ifexists=value;}
        }
        
        [ConfigurableSetting(DisplayAs="First Line Has Column Names", Required=true)]
        public bool ParseHeader
        {
        	get {return m_parseheader;}
        	set {m_parseheader=value;}
        }

        [ConfigurableSetting(DisplayAs="Trim Spaces", Required=true)]
        public bool TrimSpaces
        {
        	get {return m_trim;}
        	set {m_trim=value;}
        }
        
        [ConfigurableSetting(DisplayAs="Column Count", Required=true)]
        public int FieldCount
        {
        	get {return m_fieldcount;}
        	set {m_fieldcount=value;}
        }

        [ConfigurableSetting(DisplayAs="Delimiter", Required=false)]
        public char Delimiter
        {
        	get {return m_delimiter;}
        	set {m_delimiter=value;}
        }
        
        [ConfigurableSetting(DisplayAs="Quote", Required=false)]
        public char Quote
        {
        	get {return m_quote;}
        	set {m_quote=value;}
        }

        [ConfigurableSetting(DisplayAs="Date Format", Required=false)]
        public string DateFormat
        {
            get {return m_dateformat;}
            set {m_dateformat=value;}
        }

        /// <summary>
        /// Set only when Connect or Disconnect fails while IfExists is off.
        /// </summary>
        public System.Exception LastError
        {
        	get {return m_last;}
        }

        //
        // attempt to gracefully handle lines with missing delimiters
        //
        public bool Connect()
        {
        try
        {
        	int cachedfieldcount=FieldCount;
			// The same StreamReader is passed to every attempt. This method closes it only when
			// the retries run out.
			StreamReader sr=File.OpenText(FilePath);
        	bool complete = false;
        	while (!complete)
        	{
        		try 
        		{
        			// A backslash and '#' are passed as fixed characters alongside the configured
        			// delimiter, quote and trim settings. The line ending is the platform newline.
        			reader=new CsvReader(sr, ParseHeader,  FieldCount
        				,Delimiter, Quote, '\\', '#'
        				,System.Environment.NewLine, TrimSpaces );
        			complete = true;
        		}
        		catch
        		{
        			// Each failed construction retries with one column fewer; once FieldCount
        			// reaches 0 the file is closed and the error rethrown to the outer handler.
        			// Example: a configured count of 5 can end up as 3 after two failures.
        			if (FieldCount > 0) FieldCount--;
        			else { sr.Close(); throw; }
        		}
        	}
        }
        catch (System.Exception ex)
        {
        	// Errors from opening the file, such as a missing path, land here, and so do errors
        	// from an exhausted retry. With IfExists on they are dropped, reader stays null and
        	// LastError is not updated.
        	if (IfExists) return true;
        	m_last=ex;
        	return false;
        }
        	return true;
        }
        
        public bool Disconnect()
        {
        // If Connect swallowed an error under IfExists, reader is null here. The resulting
        // exception is caught, and IfExists turns it into success.
        try
        {
        	// destroy resources
        	reader.Close();
        	reader.Dispose();
        }
        catch (System.Exception ex)
        {
        	if (IfExists) return true;
        	m_last=ex;
        	return false;
        }
        	return true;
        }

        public bool Read()
        {
        	// With IfExists off, a null reader is not guarded and the call throws
        	// NullReferenceException, so Read is only meaningful after a successful Connect.
        	if ((reader==null)&&(IfExists)) return false;
        	return reader.ReadLine();
        }
        
        public List<string> Columns
        {
        	get
        	{
        	if (m_cols==null)
        	{
        		m_cols=new List<string>();
        		// Without a header row the names are made up from positions: FieldCount 3 gives
        		// field0, field1 and field2.
        		if (!ParseHeader)
        		{
        			for (int i=0;i<FieldCount;i++)
        			{
        				m_cols.Add("field"+i);
        			}
        		}
        		else
        		{
        			// For each position i, the header map is scanned for an entry whose value, as
        			// text, equals i, and that entry's key becomes the name. For example, {Name:0,
        			// Grade:1} gives Name, Grade. A position with no matching entry adds nothing,
        			// so the list can be shorter than FieldCount.
        			for (int i=0;i<FieldCount;i++)
        			{
        				IDictionaryEnumerator e = reader.FieldHeaders.GetEnumerator();
        				while (e.MoveNext())
        				{
        					if (e.Value.ToString() ==i.ToString())
        					{
        						m_cols.Add(e.Key.ToString());
        						break;
        					}
        				}
        			}
        		}
        	}        	
        	return m_cols;    
        	}		
        }
        
        #region accessors
        
        /// <summary>
        /// Both lookups go through the CsvReader indexer, and the value is trimmed whatever
        /// TrimSpaces says.
        /// </summary>
        public string GetString(int index)
        {
        	return reader[index].Trim();
        }

        public string GetString(string columnName)
        {
        	return reader[columnName].Trim();
        }

        public int GetInt32(int index)
        {
        	// Numeric getters trim the text and then parse it with the current culture. Empty or
        	// non-numeric text throws FormatException, and an out-of-range value throws
        	// OverflowException.
        	return int.Parse(reader[index].Trim());
        }

        public int GetInt32(string columnName)
        {
        	return int.Parse(reader[columnName].Trim());
        }

        public long GetInt64(int index)
        {
        	return long.Parse(reader[index].Trim());
        }

        public long GetInt64(string columnName)
        {
        	return long.Parse(reader[columnName].Trim());
        }

        public short GetInt16(int index)
        {
        	return short.Parse(reader[index].Trim());
        }

        public short GetInt16(string columnName)
        {
        	return short.Parse(reader[columnName].Trim());
        }

        public decimal GetDecimal(int index)
        {
        	return decimal.Parse(reader[index].Trim());
        }

        public decimal GetDecimal(string columnName)
        {
        	return decimal.Parse(reader[columnName].Trim());
        }

        public bool GetBoolean(int index)
        {
        	// bool.Parse accepts only "true" or "false", in any letter case; text such as "1" or
        	// "yes" throws FormatException.
        	return bool.Parse(reader[index].Trim());
        }

        public bool GetBoolean(string columnName)
        {
        	return bool.Parse(reader[columnName].Trim());
        }

        public byte[] GetBlob(int index)
        {
            // File sources carry no binary data, so both overloads return null rather than an
            // empty array.
            return null;
        }

        public byte[] GetBlob(string columnName)
        {
            return null;
        }

        public System.DateTime GetDateTime(int index)
        {           
             System.DateTime d=System.DateTime.MinValue;
             // The raw, untrimmed field is matched exactly against DateFormat, with leading, inner
             // and trailing whitespace allowed. Any mismatch gives DateTime.MinValue instead of
             // throwing.
             if (System.DateTime.TryParseExact(reader[index], DateFormat, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out d))
                return d;
             return System.DateTime.MinValue;
        }

        public System.DateTime GetDateTime(string columnName)
        {           
             System.DateTime d=System.DateTime.MinValue;
             if (System.DateTime.TryParseExact(reader[columnName], DateFormat, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out d))
                return d;
             return System.DateTime.MinValue;
             
        }
        #endregion

            /// <summary>
            /// Returns the reader's CurrentLineHashCode for the current line; no fields are parsed.
            /// </summary>
            public int GetRowHash() { return reader.CurrentLineHashCode; }
    }
}
