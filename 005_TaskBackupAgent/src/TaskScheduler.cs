/*
 * Runs as a background scheduled task agent that does no work and signals completion as soon as it
 * is invoked.
 */
using Microsoft.Phone.Shell;
using Microsoft.Phone.Scheduler;
using System.Device.Location;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Tasks;

namespace TaskBackupAgent
{
    public class TaskScheduler:ScheduledTaskAgent
    {
        protected override void OnInvoke(ScheduledTask task)
        {
            // Reports to the operating system that this run has finished.
            NotifyComplete();
        }
    }
}
