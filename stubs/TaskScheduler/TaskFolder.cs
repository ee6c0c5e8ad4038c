// STAND-IN: see TaskService.cs.
using System;
using System.IO;
using System.Text;

namespace Microsoft.Win32.TaskScheduler
{
    public class TaskFolder
    {
        readonly string folder;

        public TaskFolder(string folder)
        {
            this.folder = folder;
        }

        string TaskPath(string name)
        {
            return Path.Combine(folder, name + ".task");
        }

        /// <summary>
        /// Removes the task; a missing one is an error only when exceptionOnNotExists is set.
        /// </summary>
        public void DeleteTask(string name, bool exceptionOnNotExists = true)
        {
            if (File.Exists(TaskPath(name)))
                File.Delete(TaskPath(name));
            else if (exceptionOnNotExists)
                throw new FileNotFoundException("No task named " + name);
        }

        /// <summary>
        /// Returns nothing and ignores password and sddl, unlike the library, which registers the
        /// task with the Task Scheduler service and returns it.
        /// </summary>
        public void RegisterTaskDefinition(string path, TaskDefinition definition, TaskCreation createType, string userId, string password, TaskLogonType logonType, string sddl)
        {
            if (createType == TaskCreation.Create && File.Exists(TaskPath(path)))
                throw new InvalidOperationException("A task named " + path + " exists");

            var text = new StringBuilder();
            text.AppendLine("Name=" + path);
            text.AppendLine("Description=" + definition.RegistrationInfo.Description);
            foreach (DailyTrigger trigger in definition.Triggers)
                text.AppendLine("DailyTrigger=" + trigger.StartBoundary.ToString("yyyy-MM-ddTHH:mm:ss") + " every " + trigger.DaysInterval + " day(s)");
            foreach (ExecAction action in definition.Actions)
                text.AppendLine("Exec=" + action.Path + " " + action.Arguments);
            text.AppendLine("User=" + userId);
            text.AppendLine("LogonType=" + logonType);
            Directory.CreateDirectory(folder);
            File.WriteAllText(TaskPath(path), text.ToString());
        }
    }
}
