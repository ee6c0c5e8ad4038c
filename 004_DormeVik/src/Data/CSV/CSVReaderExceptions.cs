/*
 * Defines the error raised for corrupt CSV input and an enumerator over a CsvReader's records.
 * MalformedCsvException keeps the raw record text with its row and column and builds its Message
 * from them. It also writes all three to serialization data and reads them back under the keys
 * "line", "row" and "column". RecordEnumerator passes MoveNext, Reset and Current straight to the
 * wrapped reader and keeps no position of its own.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Runtime.Serialization;
using System.Collections;
using DormeVik.Data;

namespace DormeVik.Data.CSV {
    [Serializable()]
    public class MalformedCsvException : Exception {
        string _line;
        int _row;
        int _column;
        
        public MalformedCsvException(string line, int row, int column): this(line, row, column, null) {
        }
        
        public MalformedCsvException(string line, int row, int column, Exception innerException): 
                base("", innerException) {
            
            _line = line;
            _row = row;
            _column = column;
        }
        
        /// <summary>
        /// Reads the same keys that GetObjectData writes; if a key is renamed on one side only,
        /// saved exceptions can no longer be deserialized.
        /// </summary>
        protected MalformedCsvException(SerializationInfo info, StreamingContext context): base(info, context) {
            // deserialize custom info
            _line = info.GetString("line");
            _row = info.GetInt32("row");
            _column = info.GetInt32("column");
        }
        
        public string Line{
            get {
                return _line;
            }
        }
        
        public int Row {
            get {
                return _row;
            }
        }
        
        public int Column {
            get {
                return _column;
            }
        }
        
        /// <summary>
        /// The base message is empty, and this text replaces it. Its "line" placeholder shows the
        /// row number; e.g. row 12, column 3 gives "...near line '12', column '3'...".
        /// </summary>
        public override string Message {
            get {
                return string.Format("The CSV appears to be corrupt near line '{0}', column '{1}'" + "" + ". Current " +
                                    "record : '{2}'", _row, _column, _line);
            }
        }
        
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("line", _line);
            info.AddValue("row", _row);
            info.AddValue("column", _column);
        }
    }
    
    public struct RecordEnumerator : IEnumerator {
        
        CsvReader _reader;
        
        /// <summary>
        /// A struct made with its default constructor skips this check and holds a null reader.
        /// </summary>
        public RecordEnumerator(CsvReader reader) {
            
            if ((reader == null)) {
                throw new ArgumentNullException("reader");
            }
            _reader = reader;
        }
        
        public void Reset() {
            _reader.MoveTo(-1);
        }
        
        /// <summary>
        /// Typed as ICollection privately; callers going through IEnumerator receive it as object.
        /// </summary>
        ICollection Current {
            get {
                return _reader.CurrentRecord;
            }
        }
        
        object IEnumerator.Current {
            get {
                return Current;
            }
        }
        
        public bool MoveNext() {
            return _reader.ReadLine();
        }
    }
}
