// STAND-IN: see TaskService.cs.
using System;
using System.Collections.Generic;

namespace Microsoft.Win32.TaskScheduler
{
    public class TaskDefinition : IDisposable
    {
        public RegistrationInfo RegistrationInfo { get; } = new RegistrationInfo();

        /// <summary>
        /// Takes only daily triggers, unlike the library's trigger collection.
        /// </summary>
        public List<DailyTrigger> Triggers { get; } = new List<DailyTrigger>();

        public List<ExecAction> Actions { get; } = new List<ExecAction>();

        /// <summary>
        /// Does nothing here; the library's version releases the wrapped COM object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class RegistrationInfo
    {
        public string Description { get; set; }
    }

    public class DailyTrigger
    {
        public DailyTrigger(short daysInterval = 1)
        {
            DaysInterval = daysInterval;
        }

        public DateTime StartBoundary { get; set; }

        public short DaysInterval { get; set; }
    }

    public class ExecAction
    {
        public ExecAction(string path, string arguments = null, string workingDirectory = null)
        {
            Path = path;
            Arguments = arguments;
            WorkingDirectory = workingDirectory;
        }

        public string Path { get; }

        public string Arguments { get; }

        public string WorkingDirectory { get; }
    }

    public enum TaskCreation
    {
        Create,
        CreateOrUpdate
    }

    public enum TaskLogonType
    {
        ServiceAccount
    }
}
