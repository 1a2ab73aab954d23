// Stand-in for the Windows service controller, System.ServiceProcess.ServiceController, which
// throws NotImplementedException under Mono; it is compiled into the configurator in place of the
// framework's class. The service runs under mono-service: it is Running while mono-service's lock
// file (/tmp/<service>.exe.lock) names a live process, Start launches mono-service on the service
// exe beside the configurator (the environment, MONO_IOMAP and MONO_EVENTLOG_TYPE included, is
// passed on), and Stop signals the process from the lock file to end, as `kill` does.
using System.Diagnostics;
using System.IO;

namespace System.ServiceProcess
{
    public class ServiceController : ComponentModel.Component
    {
        public string ServiceName { get; set; }

        public ServiceControllerStatus Status { get; private set; }

        private string LockFile
        {
            get { return Path.Combine(Path.GetTempPath(), ServiceName + ".exe.lock"); }
        }

        private int? RunningProcessId()
        {
            int processId;
            if (!File.Exists(LockFile) || !int.TryParse(File.ReadAllText(LockFile).Trim(), out processId))
                return null;
            try
            {
                return Process.GetProcessById(processId).HasExited ? (int?)null : processId;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        public void Refresh()
        {
            Status = RunningProcessId() != null ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
        }

        public void Start()
        {
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            Process.Start(new ProcessStartInfo("mono-service",
                string.Format("-d:\"{0}\" \"{1}\"", directory, Path.Combine(directory, ServiceName + ".exe"))) { UseShellExecute = false }).WaitForExit();
        }

        public void Stop()
        {
            int? processId = RunningProcessId();
            if (processId != null)
                Process.Start(new ProcessStartInfo("kill", processId.ToString()) { UseShellExecute = false }).WaitForExit();
        }
    }
}
