/*
 * Contract for a row-by-row data source. Callers connect, call Read to move through rows and fetch
 * typed values from the current row. Each getter comes in two forms, by column index or by column
 * name, and Columns lists the names. LastError holds the most recent failure, and GetRowHash
 * returns an integer for the current row.
 */
using System;
using System.Collections.Generic;

namespace DormeVik.Roster.Import
{
    public interface IDataSource
    {
        bool Connect();

        bool Disconnect();

        bool Read();

        Exception LastError { get; }

        List<string> Columns { get; }

        string GetString(int index);

        string GetString(string columnName);

        int GetInt32(int index);

        int GetInt32(string columnName);

        long GetInt64(int index);

        long GetInt64(string columnName);

        short GetInt16(int index);

        short GetInt16(string columnName);

        decimal GetDecimal(int index);

        decimal GetDecimal(string columnName);

        bool GetBoolean(int index);

        bool GetBoolean(string columnName);

        byte[] GetBlob(int index);

        byte[] GetBlob(string columnName);

        DateTime GetDateTime(int index);

        DateTime GetDateTime(string columnName);

        int GetRowHash();
    }
}
