/*
 * Runs a query on a connection string, returning success, error text and a disposable DataTable
 * result.
 */
using System;
using System.Data;

namespace DormeVik.Roster.Import
{
    public interface ISqlConnectionResult : IDisposable
    {
        bool Success { get; }
        string Error { get; }
        DataTable Result { get; }
    }

    public interface ISqlConnector
    {
        ISqlConnectionResult Connect(string connectionString, string query);
    }
}
