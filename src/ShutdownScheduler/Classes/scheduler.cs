/*
 * Registers Windows Task Scheduler tasks, through Microsoft.Win32.TaskScheduler, that run
 * shutdown.exe with a switch built from an action name, and removes tasks by name. Each method
 * opens its own TaskService and deletes from the root folder any task with the name it was given.
 * It then builds a definition with one trigger and one action, registers it in the root folder
 * with CreateOrUpdate, and disposes the service. The one-shot and daily tasks run at the highest
 * run level under the interactive user's token.
 */
using System;

using System.Windows;
using Microsoft.Win32.TaskScheduler;

namespace Reg_Tuner.ShutdownScheduler.Classes
{
    public class scheduler
    {

        /// <summary>
        /// timeToRunT must be text that Convert.ToDateTime accepts in the current culture; the task
        /// fires once at that moment.
        /// </summary>
        public void scheduleForPerticularTime(String timeToRunT,String argument )
        {
            //Create A Time And Pass It To The Task
            DateTime timeToRun = Convert.ToDateTime(timeToRunT);

            //Schedule Shutdown
            TaskService taskservice = new TaskService();
            TaskFolder folder = taskservice.GetFolder("\\");
            foreach (Task var in taskservice.AllTasks)
            {
                if (var.Name == argument)
                    folder.DeleteTask(argument);
            }
            TaskDefinition td = taskservice.NewTask();
            td.Principal.RunLevel = (TaskRunLevel)Enum.Parse(typeof(TaskRunLevel), "Highest");
            td.Triggers.Add(new TimeTrigger(timeToRun));
            // The action name becomes both the switch and the task name, so "Restart" gives
            // "shutdown.exe -Restart"; "Logg Off" is first rewritten to "LogOff".
            argument = (argument == "Logg Off") ? "LogOff" : argument;
            td.Actions.Add(new ExecAction("shutdown.exe", "-"+argument, null));
            folder.RegisterTaskDefinition(argument, td,TaskCreation.CreateOrUpdate, null, null, TaskLogonType.InteractiveToken);
            taskservice.Dispose();

        }

        /// <summary>
        /// The trigger starts at the given moment and repeats every day, so only the time of day
        /// matters after the first run.
        /// </summary>
        public void scheduleDaily(String specifictime, String argument)
        {
            DateTime timeToRun = Convert.ToDateTime(specifictime);
            // Create a new task definition and assign properties  

            //Schedule Shutdown
            TaskService taskservice = new TaskService(); 
            TaskFolder folder = taskservice.GetFolder("\\");
            foreach (Task var in taskservice.AllTasks)
            {
                if (var.Name == argument)
                    folder.DeleteTask(argument);
            }
            TaskDefinition td = taskservice.NewTask();
            td.Principal.RunLevel = (TaskRunLevel)Enum.Parse(typeof(TaskRunLevel), "Highest");
            //Add TimeTrigger - Which Schedule Task Every Day
            td.Triggers.Add(new DailyTrigger { DaysInterval = 1 ,StartBoundary=timeToRun});
            argument = (argument == "Logg Off") ? "LogOff" : argument;
            td.Actions.Add(new ExecAction("shutdown.exe", "-" + argument, null));
            folder.RegisterTaskDefinition(argument, td, TaskCreation.CreateOrUpdate, null, null, TaskLogonType.InteractiveToken);
            taskservice.Dispose();
        }

        /// <summary>
        /// argument is the idle period in minutes and also the task name, so 90 gives a task named
        /// "90"; value is the action name. The task is not stopped when the user comes back.
        /// </summary>
        public void scheduleOnIdeal(double argument,String value)
        {
            TaskService ts = new TaskService();
            TaskFolder folder = ts.GetFolder("\\");
            foreach (Task var in ts.AllTasks)
            {
                if (var.Name == argument.ToString())
                    folder.DeleteTask(argument.ToString());
            }
            TaskDefinition td = ts.NewTask();
            td.Settings.IdleSettings.IdleDuration = TimeSpan.FromMinutes(argument);
            td.Settings.IdleSettings.StopOnIdleEnd = false;
            td.Triggers.Add(new IdleTrigger());
            value = (value == "Logg Off") ? "LogOff" : value;
            td.Actions.Add(new ExecAction("shutdown.exe", "-" + value, null));
            folder.RegisterTaskDefinition(argument.ToString(), td, TaskCreation.CreateOrUpdate, null, null);
            ts.Dispose();
        }

        /// <summary>
        /// Reports true whether or not a matching task was found.
        /// </summary>
        public Boolean removeTask(String value)
        {
            TaskService ts = new TaskService();
            TaskFolder folder = ts.GetFolder("\\");
            foreach (Task var in ts.AllTasks)
            {
                if (var.Name == value)
                    folder.DeleteTask(value);
            }
            ts.Dispose();
            return true;
        }
    }
}
