using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DormeVik.Data.CSV {
    /// <summary>
    /// Forward-only reader of delimited text, one record at a time. A field that starts with the
    /// quote character runs to the closing quote (delimiters and line breaks inside it are kept);
    /// inside it the escape character or a doubled quote gives a literal quote. Lines that start
    /// with the comment character and blank lines are skipped. The constructor reads the first
    /// record (the header row when hasHeaders is set) and throws when it has fewer fields than
    /// fieldCount; a later record with fewer fields reads its missing fields as empty.
    /// </summary>
    public class CsvReader : IEnumerable, IDisposable {
        TextReader _reader;
        readonly bool _hasHeaders;
        readonly int _fieldCount;
        readonly char _delimiter;
        readonly char _quote;
        readonly char _escape;
        readonly char _comment;
        readonly bool _trimSpaces;
        readonly Hashtable _fieldHeaders = new Hashtable();
        string[] _pending;
        string _pendingLine;
        string[] _record;
        string _line = string.Empty;
        int _currentIndex = -1;
        int _lineNumber;

        public CsvReader(TextReader reader, bool hasHeaders, int fieldCount, char delimiter, char quote, char escape, char comment, string newLine, bool trimSpaces) {
            if (reader == null) {
                throw new ArgumentNullException("reader");
            }
            _reader = reader;
            _hasHeaders = hasHeaders;
            _fieldCount = fieldCount;
            _delimiter = delimiter;
            _quote = quote;
            _escape = escape;
            _comment = comment;
            _trimSpaces = trimSpaces;

            // A caller may retry on the same reader with another field count, so a failed first
            // record puts a seekable stream back where it was.
            StreamReader streamReader = reader as StreamReader;
            long start = streamReader != null && streamReader.BaseStream.CanSeek ? streamReader.BaseStream.Position : -1;
            string[] first = ReadRecord(out string firstLine);
            if (first != null && first.Length < fieldCount) {
                if (start >= 0) {
                    streamReader.BaseStream.Position = start;
                    streamReader.DiscardBufferedData();
                }
                throw new MalformedCsvException(firstLine, _lineNumber, first.Length);
            }

            if (hasHeaders) {
                for (int i = 0; first != null && i < first.Length; i++) {
                    _fieldHeaders[first[i]] = i;
                }
            }
            else {
                _pending = first;
                _pendingLine = firstLine;
            }
        }

        /// <summary>
        /// Header name to column position; empty unless the reader was made with headers.
        /// </summary>
        public Hashtable FieldHeaders {
            get { return _fieldHeaders; }
        }

        /// <summary>
        /// The fields of the current record.
        /// </summary>
        public string[] CurrentRecord {
            get { return _record; }
        }

        /// <summary>
        /// Hash of the current record's raw text, so an unchanged line gives the same value.
        /// </summary>
        public int CurrentLineHashCode {
            get { return _line.GetHashCode(); }
        }

        public string this[int field] {
            get {
                if (_record == null) {
                    throw new InvalidOperationException("No current record.");
                }
                if (field < 0 || field >= Math.Max(_record.Length, _fieldCount)) {
                    throw new ArgumentOutOfRangeException("field");
                }
                return field < _record.Length ? _record[field] : string.Empty;
            }
        }

        public string this[string field] {
            get {
                if (!_fieldHeaders.ContainsKey(field)) {
                    throw new ArgumentException("Unknown field '" + field + "'.", "field");
                }
                return this[(int)_fieldHeaders[field]];
            }
        }

        /// <summary>
        /// Moves to the next record; false at the end of the data.
        /// </summary>
        public bool ReadLine() {
            string[] record;
            string line;
            if (_pending != null) {
                record = _pending;
                line = _pendingLine;
                _pending = null;
            }
            else {
                record = ReadRecord(out line);
            }
            if (record == null) {
                _record = null;
                return false;
            }
            _record = record;
            _line = line;
            _currentIndex++;
            return true;
        }

        /// <summary>
        /// Reads forward to the record with that index (0 is the first record); the reader cannot
        /// go back.
        /// </summary>
        public bool MoveTo(int record) {
            while (_currentIndex < record) {
                if (!ReadLine()) {
                    return false;
                }
            }
            return _currentIndex == record;
        }

        public void Close() {
            if (_reader != null) {
                _reader.Close();
                _reader = null;
            }
        }

        public void Dispose() {
            Close();
        }

        public IEnumerator GetEnumerator() {
            return new RecordEnumerator(this);
        }

        string[] ReadRecord(out string rawLine) {
            rawLine = null;
            string line;
            do {
                line = _reader.ReadLine();
                if (line == null) {
                    return null;
                }
                _lineNumber++;
            } while (line.Length == 0 || line[0] == _comment);

            List<string> fields = new List<string>();
            StringBuilder raw = new StringBuilder(line);
            StringBuilder field = new StringBuilder();
            int pos = 0;
            while (true) {
                // skip the spaces before a field to find an opening quote
                int start = pos;
                while (pos < line.Length && line[pos] == ' ' && _delimiter != ' ') {
                    pos++;
                }
                if (pos < line.Length && line[pos] == _quote) {
                    pos++;
                    field.Length = 0;
                    while (true) {
                        if (pos >= line.Length) {
                            // the quoted field goes on over the line break
                            string next = _reader.ReadLine();
                            if (next == null) {
                                throw new MalformedCsvException(raw.ToString(), _lineNumber, fields.Count);
                            }
                            _lineNumber++;
                            field.Append('\n');
                            raw.Append('\n').Append(next);
                            line = next;
                            pos = 0;
                            continue;
                        }
                        char c = line[pos];
                        if ((c == _escape || c == _quote) && pos + 1 < line.Length && line[pos + 1] == _quote) {
                            field.Append(_quote);
                            pos += 2;
                        }
                        else if (c == _quote) {
                            pos++;
                            break;
                        }
                        else {
                            field.Append(c);
                            pos++;
                        }
                    }
                    while (pos < line.Length && line[pos] == ' ' && _delimiter != ' ') {
                        pos++;
                    }
                    if (pos < line.Length && line[pos] != _delimiter) {
                        throw new MalformedCsvException(raw.ToString(), _lineNumber, fields.Count);
                    }
                    fields.Add(field.ToString());
                }
                else {
                    int end = line.IndexOf(_delimiter, start);
                    if (end < 0) {
                        end = line.Length;
                    }
                    string value = line.Substring(start, end - start);
                    fields.Add(_trimSpaces ? value.Trim() : value);
                    pos = end;
                }
                if (pos >= line.Length) {
                    break;
                }
                pos++; // past the delimiter
                if (pos == line.Length) {
                    fields.Add(string.Empty);
                    break;
                }
            }
            rawLine = raw.ToString();
            return fields.ToArray();
        }
    }
}
