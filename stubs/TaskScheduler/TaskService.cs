// STAND-IN for Windows' Task Scheduler and the TaskScheduler package that wraps it (which cannot
// run without the Windows service). Only the members the window calls. Each registered task is kept
// as a text file <name>.task in the folder named by TASKSCHEDULER_DIR (default: the common
// application data folder's TaskScheduler), so a run shows what was registered.
using System;
using System.IO;

namespace Microsoft.Win32.TaskScheduler
{
    public class TaskService
    {
        public static TaskService Instance { get; } = new TaskService();

        public TaskFolder RootFolder { get; } = new TaskFolder(
            Environment.GetEnvironmentVariable("TASKSCHEDULER_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TaskScheduler"));

        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }
    }
}
