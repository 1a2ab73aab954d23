/*
 * Runs the repository server as a Windows service. OnStart ensures the event log source exists,
 * reads the settings file from the service's base directory, falls back to a default data folder
 * under common application data when the repository path is empty or missing, then starts the
 * server logic with the settings values and the plugins folder and starts a periodic save timer.
 * The timer handler saves the database only while the server logic reports it is started. OnStop
 * and OnShutdown stop the timer before stopping the server logic, and each step is written to the
 * event log.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using System.IO;
using Raltanex.MyRepositoryServerLogic;
using Raltanex.Utils.Exceptions;
using System.Diagnostics;
using Raltanex.MyRepositoryServer.Properties;
using Common;
using System.Timers;

namespace MyRepositoryServer
{
    public partial class MyRepositoryService : ServiceBase
    {
        private Raltanex.MyRepositoryServerLogic.ServerLogic serverLogic;
        private System.Diagnostics.EventLog log;
        private ServerSettings settings;
        /// <summary>
        /// Interval is in milliseconds: 600000, so the database is saved every ten minutes while
        /// the timer runs.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer(GlobalConstants.SERVER_SAVETODISK_PERIOD);

        public MyRepositoryService()
        {
            InitializeComponent();
            // Subscribed once here; starting the timer in OnStart and stopping it in OnStop decide
            // whether ticks fire.
            this.timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
        }

        void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The null check covers a tick before OnStart has created the server logic, or after
            // OnStart returned early.
            if (this.serverLogic != null && this.serverLogic.IsStarted)
            {
                this.serverLogic.SaveDatabase();
            }
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                if (!System.Diagnostics.EventLog.SourceExists(GlobalConstants.LOG_SOURCE))
                {
                    System.Diagnostics.EventLog.CreateEventSource(GlobalConstants.LOG_SOURCE, GlobalConstants.LOG_NAME);
                    Thread.Sleep(3000); // dar unos instantes al sistema para que libere el lock del log!?
                }
                log = new System.Diagnostics.EventLog(GlobalConstants.LOG_NAME, ".", GlobalConstants.LOG_SOURCE);

                string settingsFilePath = ServiceDirectory + GlobalConstants.SERVER_CONFIG_FILE;
                if (!File.Exists(settingsFilePath))
                {
                    ExceptionUtils.WriteEntryToLog(log, String.Format(Resources.T041, settingsFilePath), System.Diagnostics.EventLogEntryType.Error);
                    // Returning here leaves serverLogic null and the timer stopped, so the service
                    // runs without serving, and OnStop only stops the timer and logs.
                    return;
                }
                this.settings = new ServerSettings(settingsFilePath);

                if (string.IsNullOrEmpty(this.settings.RepositoryPath) || !Directory.Exists(this.settings.RepositoryPath))
                {
                    // Written back to the settings file so later starts reuse this fallback path.
                    this.settings.RepositoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), GlobalConstants.DEFAULT_DATA_FOLDER);
                    this.settings.Save();

                    DirectoryInfo di = new DirectoryInfo(this.settings.RepositoryPath);
                    if (!di.Exists)
                    {
                        di.Create();
                    }
                    ExceptionUtils.WriteEntryToLog(log, String.Format(Resources.T042, this.settings.RepositoryPath), System.Diagnostics.EventLogEntryType.Information);
                }

                serverLogic = new Raltanex.MyRepositoryServerLogic.ServerLogic(log);

                serverLogic.StartService(this.settings.RepositoryPath, this.settings.TCPPort, this.settings.ItemsInMemoryLimit, this.settings.MaxSearchResults, Path.Combine(this.ServiceDirectory, GlobalConstants.SERVER_PLUGINS_FOLDER));
                ExceptionUtils.WriteEntryToLog(log, Resources.T037+" CurrentCulture: "+Thread.CurrentThread.CurrentCulture.ToString()+" CurrentUICulture: "+Thread.CurrentThread.CurrentUICulture.ToString(), EventLogEntryType.Information);
                this.timer.Start();
            }
            catch (Exception err)
            {
                // Logged first, then rethrown so the service start fails.
                ExceptionUtils.WriteErrorToLog(log, Resources.T040, err, EventLogEntryType.Error);
                throw err;
            }
        }

        protected override void OnShutdown()
        {
            // A system shutdown goes through the same stop path as a normal stop.
            this.OnStop();
        }

        protected override void OnStop()
        {
            // Stopped first so no new save tick begins while the server logic is stopping.
            this.timer.Stop();
            if (serverLogic != null)
            {
                try
                {
                    serverLogic.StopService();
                }
                catch (Exception err)
                {
                    ExceptionUtils.WriteErrorToLog(log, Resources.T039, err, EventLogEntryType.Warning);
                }
            }
            ExceptionUtils.WriteEntryToLog(log, Resources.T038, System.Diagnostics.EventLogEntryType.Information);
        }

        public String ServiceDirectory
        {
            // The settings file and plugins folder are both resolved relative to this directory.
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

    }
}
