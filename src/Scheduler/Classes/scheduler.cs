using Microsoft.Win32.TaskScheduler;
using System;

namespace Reg_Tuner.Scheduler.Classes
{
    class scheduler
    {
        /// <summary>
        /// Full path of the executable that every registered task launches; each task starts it
        /// with its own argument.
        /// </summary>
        private string localexepath = AppDomain.CurrentDomain.BaseDirectory + @"\Reg-Tuner.exe";
        /// <summary>
        /// Registers a one-time task named "Reg-Tuner" plus the argument, firing at the given time.
        /// removeTask builds the same name, so both must use the same argument to find the task.
        /// </summary>
        public void scheduleForPerticularTime(string time, string arg)
        {

            // Get the service on the local machine
            TaskService ts = new TaskService();

            // Create a new task definition and assign properties
            TaskDefinition td = ts.NewTask();
            td.RegistrationInfo.Date = DateTime.Now;
            td.RegistrationInfo.Description = "Reg-Tuner" + arg + "System";
            // Lets the task also start when the machine is on battery power.
            td.Settings.DisallowStartIfOnBatteries = false;

            // Runs the task with the highest privileges available to the account.
            td.Principal.RunLevel = TaskRunLevel.Highest;


            // Create a trigger that will fire the task at this time
            TriggerCollection trigs = td.Triggers;
            TimeTrigger t = new TimeTrigger();
            // The time string is parsed with the current culture. An unparsable value throws here,
            // before anything is registered.
            t.StartBoundary = Convert.ToDateTime(time);
            trigs.Add(t);

            // Create an action that will launch the application whenever the trigger fires
            td.Actions.Add(new ExecAction(localexepath, "\"" + arg + "\"", null));


            // Register the task in the root folder
            ts.RootFolder.RegisterTaskDefinition("Reg-Tuner" + arg, td);
            ts.Dispose();
        }

        /// <summary>
        /// Builds the same one-time trigger as scheduleForPerticularTime. The caller must already
        /// have turned the delay into an absolute time string.
        /// </summary>
        public void scheduleFromNow(string time, string arg)
        {
            scheduleForPerticularTime(time, arg);
        }

        /// <summary>
        /// Registers a task that repeats every day at the time of day taken from the parsed string.
        /// </summary>
        public void scheduleDaily(string time, string arg)
        {

            // Get the service on the local machine
            TaskService ts = new TaskService();

            // Create a new task definition and assign properties
            TaskDefinition td = ts.NewTask();
            td.RegistrationInfo.Date = DateTime.Now;
            td.RegistrationInfo.Description = "Reg-Tuner" + arg + "System";
            td.Settings.DisallowStartIfOnBatteries = false;

            td.Principal.RunLevel = TaskRunLevel.Highest;


            TriggerCollection trigs = td.Triggers;
            DailyTrigger t = new DailyTrigger();
            // An interval of 1 fires every day; 2 would fire every other day.
            t.DaysInterval = 1;
            t.StartBoundary = Convert.ToDateTime(time);
            trigs.Add(t);

            // Create an action that will launch the application whenever the trigger fires
            td.Actions.Add(new ExecAction(localexepath, "\"" + arg + "\"", null));

            // Register the task in the root folder
            ts.RootFolder.RegisterTaskDefinition("Reg-Tuner" + arg, td);
            ts.Dispose();
        }

        /// <summary>
        /// Registers a task that starts once the machine has been idle for the given number of
        /// minutes.
        /// </summary>
        public void scheduleOnIdeal(Double minut, string arg)
        {
            // The minutes may be fractional: 1.5 gives 00:01:30 of idle time.
            TimeSpan idl = TimeSpan.FromMinutes(minut);
            // Get the service on the local machine
            TaskService ts = new TaskService();

            // Create a new task definition and assign properties
            TaskDefinition td = ts.NewTask();
            td.RegistrationInfo.Date = DateTime.Now;
            td.RegistrationInfo.Description = "Reg-Tuner" + arg + "System";
            td.Settings.RunOnlyIfIdle = true;
            td.Settings.IdleSettings.IdleDuration = idl;
            // Once the task has started, it keeps running even after the user becomes active
            // again.
            td.Settings.IdleSettings.StopOnIdleEnd = false;
            // The task waits up to two hours for the idle condition before giving up on that
            // start.
            td.Settings.IdleSettings.WaitTimeout = TimeSpan.FromHours(2);
            td.Settings.DisallowStartIfOnBatteries = false;
            // After an interruption, the task may start again when the machine next goes idle.
            td.Settings.IdleSettings.RestartOnIdle = true;
            td.Principal.RunLevel = TaskRunLevel.Highest;


            // Create a trigger that will fire the task when the machine is idle
            TriggerCollection trigs = td.Triggers;
            IdleTrigger t = new IdleTrigger();
            // Setting the start to now makes the idle trigger active as soon as it is registered.
            t.StartBoundary = DateTime.Now;
            t.Enabled = true;

            trigs.Add(t);

            // Create an action that will launch the application whenever the trigger fires
            td.Actions.Add(new ExecAction(localexepath, "\"" + arg + "\"", null));

            // Register the task in the root folder
            ts.RootFolder.RegisterTaskDefinition("Reg-Tuner" + arg, td);
            ts.Dispose();
        }

        /// <summary>
        /// Deletes the task registered under "Reg-Tuner" plus the argument. Any failure, including
        /// a task that does not exist, is only logged and never thrown to the caller.
        /// </summary>
        public void removeTask(string arg)
        {
            try
            {
                // Get the service on the local machine
                using (TaskService ts = new TaskService())
                    ts.RootFolder.DeleteTask("Reg-Tuner" + arg);
            }
            catch(Exception ex)
            {
                main.createLog(ex.Message);
            }
        }
    }
}
