/*
 * Lets an administrator control and configure a locally installed Windows service through one form
 * with five tab pages chosen from a side tool strip. A one-second timer polls the service status,
 * enables or locks the settings controls, and opens or drops a TCP client to the local server on
 * the configured port. That shared client carries every user and full-text index request as a
 * command followed by one receive, and each reply passes through CheckForServerPublicError.
 * Settings are read into the controls on load and written back by SaveSettings before a service
 * start and on close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Raltanex.MyRepositoryServerConfig.Properties;
using Raltanex.MyRepositoryServerLogic;
using Raltanex.Utils;
using Raltanex.Utils.Exceptions;
using MyRepositoryNetwork;
using Utils;
using Common;
using Common.CBO;

namespace MyRepositoryServerConfig
{
    public partial class MainForm : BaseForm
    {
        /// <summary>
        /// Null whenever no connection is open; ConnectToServer creates it and the timer tick stops
        /// and clears it once the service is not running or a tick fails.
        /// </summary>
        private TcpNetClient netClient;
        /// <summary>
        /// Supplied by the caller; Load copies its values into the controls and SaveSettings copies
        /// them back and saves it.
        /// </summary>
        private ServerSettings serverSettings;

        /// <summary>
        /// Read from the executing assembly's name, so it tracks the build version, not a resource
        /// string.
        /// </summary>
        public string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Each of these three attribute readers returns an empty string when the attribute is
        /// missing and otherwise takes the first one found.
        /// </summary>
        public string AssemblyDescription
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        public string AssemblyProduct
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        public string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        /// <summary>
        /// The settings are stored before InitializeComponent, and the event log source and name
        /// are set after it, because the designer code creates the EventLog component.
        /// </summary>
        public MainForm(Common.ServerSettings serverSettings)
        {
            this.serverSettings = serverSettings;
            InitializeComponent();
            eventLog.Source = GlobalConstants.LOG_SOURCE;
            eventLog.Log = GlobalConstants.LOG_NAME;
        }

        /// <summary>
        /// Restores window and language state, fills the settings controls, and runs one status
        /// check at once so the form matches the service before the first timer tick.
        /// </summary>
        private void MainServerForm_Load(object sender, EventArgs e)
        {
            tsStatusServerStarted.Init(Raltanex.MyRepositoryServerConfig.Properties.Resources.Connected, Raltanex.MyRepositoryServerConfig.Properties.Resources.disconnect, Raltanex.MyRepositoryServerConfig.Properties.Resources.ServerStarted, Raltanex.MyRepositoryServerConfig.Properties.Resources.ServerStopped);

            tsServerSettings.Image = Raltanex.MyRepositoryServerConfig.Properties.Resources.Settings24;
            tsServerEvents.Image = Raltanex.MyRepositoryServerConfig.Properties.Resources.Events;

            txbServerIP.Text = ServerLogic.GetCurrentIP().ToString();
            txbServerHostName.Text = ServerLogic.GetCurrentHostName();

            base.SetLanguagesComboBox(cbLanguage);
            Size = Raltanex.MyRepositoryServerConfig.Properties.Settings.Default.MainFormSize;
            Location = Raltanex.MyRepositoryServerConfig.Properties.Settings.Default.MainFormLocation;
            WindowState = (FormWindowState)Raltanex.MyRepositoryServerConfig.Properties.Settings.Default.MainFormWindowState;
            cbLanguage.SelectedValue = Raltanex.MyRepositoryServerConfig.Properties.Settings.Default.CurrentLanguage;
            // Subscribed only after SelectedValue is restored, so loading the saved language does
            // not run the culture-change handler.
            cbLanguage.SelectedIndexChanged += new EventHandler(cbLanguage_SelectedIndexChanged);


            // A saved port missing from the preset list is appended so it can be selected; for
            // example port 9000 not among the three items becomes a fourth item.
            if (!cbPort.Items.Contains(serverSettings.TCPPort.ToString()))
            {
                cbPort.Items.Add(serverSettings.TCPPort.ToString());
            }
            cbPort.SelectedItem = serverSettings.TCPPort.ToString();

            radioToolStrip.SelectedButton = tsServerStatus;

            //Getting item in memorylimit value and a proper value of it
            // Falling back to the default value if it is out of the numericupdown range
            int itemsInMemoryLimitValue = serverSettings.ItemsInMemoryLimit;
            // A stored value outside the NumericUpDown range would make setting Value throw, so it
            // is replaced by 100000, which lies within 10000 to 10000000.
            if (itemsInMemoryLimitValue < numItemsInMemoryLimit.Minimum || itemsInMemoryLimitValue > numItemsInMemoryLimit.Maximum)
            {
                itemsInMemoryLimitValue = 100000;
            }

            numItemsInMemoryLimit.Value = itemsInMemoryLimitValue;

            //Getting MaxSearchResults value and a proper value of it
            // Falling back to the default value if it is out of the numericupdown range
            int maxSearchResults = serverSettings.MaxSearchResults;
            // Same guard for the search limit: values outside 1000 to 10000000 fall back to 5000.
            if (maxSearchResults < numMaxSearchResults.Minimum || maxSearchResults > numMaxSearchResults.Maximum)
            {
                maxSearchResults = 5000;
            }

            numMaxSearchResults.Value = maxSearchResults;

            txbDataFolder.Text = serverSettings.RepositoryPath;

            timerCheckSercerStatus_Tick(this, null);

            labelProductName.Text = AssemblyProduct;
            labelVersion.Text = string.Format(Raltanex.MyRepositoryServerConfig.Properties.Resources.AssemblyVersion, AssemblyVersion);
            labelCopyright.Text = AssemblyCopyright;
        }

        /// <summary>
        /// Any failure after address resolution is left to the caller; the timer tick catches it
        /// and resets the connection state.
        /// </summary>
        public void ConnectToServer(string remoteHost, int port)
        {
            System.Net.IPAddress remoteIpAddress = null;
            try
            {
                // A resolution failure is rethrown with a localized message and the original as
                // inner exception.
                remoteIpAddress = NetUtils.GetIpv4Address(remoteHost);
            }
            catch (Exception ex)
            {
                throw new Exception(Raltanex.MyRepositoryServerConfig.Properties.Resources.IpNotResolved, ex);
            }

            netClient = new TcpNetClient(remoteIpAddress, port);
            // Connects as the fixed configuration user with the empty-password hash; the first
            // value of the welcome reply is shown as the repository ID.
            UserItem user = new UserItem(GlobalConstants.SERVER_CONFIG_USER);
            user.PasswordAsHash = ServerDataContainer.EmptyPasswordHash;
            GenericDuoCBO<uint, byte> welcomeMessage = netClient.Connect(user, GlobalConstants.CLIENT_RECEIVE_TIMEOUT);
            txbRepositoryID.Text = welcomeMessage.FirstObject.ToString();
            ReloadUsers();

            // The server message is optional: a failure here only writes the error text into the
            // description box and does not undo the connection.
            try
            {
                netClient.SendCommand(MptCommandsEnum.GetServerMessage);
                List<string> serverMessage = (List<string>)ArrayTools.BinaryDeserializeObject(netClient.Receive().ByteData, typeof(List<string>));
                // Prepends a heading and a blank line, so a reply of ["a","b"] is shown as the
                // welcome text, an empty line, then "a" and "b".
                serverMessage.Insert(0, Raltanex.MyRepositoryServerConfig.Properties.Resources.WelcomeMessage);
                serverMessage.Insert(1, "");

                textBoxDescription.Lines = serverMessage.ToArray();
            }
            catch (Exception ex)
            {
                textBoxDescription.Text = Raltanex.MyRepositoryServerConfig.Properties.Resources.ClientServerMessage + ex.Message;
            }
        }

        /// <summary>
        /// The timer is disabled before saving so no tick can reconnect while the form is closing.
        /// </summary>
        private void MainServerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (netClient != null)
            {
                netClient.StopClient();
            }
            timerCheckSercerStatus.Enabled = false;

            SaveSettings();
        }

        private void btnDataFolder_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                txbDataFolder.Text = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Settings are saved first so the stored values match the form when the start request is
        /// sent; start errors are shown with their inner messages.
        /// </summary>
        private void btnStartServer_Click(object sender, EventArgs e)
        {
            SaveSettings();
            try
            {
                serviceController.Start();
            }
            catch (Exception ex)
            {
                MessageBoxUtils.ErrorOk(Raltanex.Utils.Exceptions.ExceptionUtils.AddInnerMessages(ex));
            }
        }

        /// <summary>
        /// The client is stopped before the service so the form does not hold an open connection to
        /// a stopping server.
        /// </summary>
        private void btnStopServer_Click(object sender, EventArgs e)
        {
            if (netClient != null)
            {
                netClient.StopClient();
            }

            try
            {
                serviceController.Stop();
            }
            catch (Exception ex)
            {
                MessageBoxUtils.ErrorOk(Raltanex.Utils.Exceptions.ExceptionUtils.AddInnerMessages(ex));
            }
        }

        private void btnResetSettings_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies the form back into both settings stores; any failure is reported as a warning
        /// rather than thrown.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                serverSettings.RepositoryPath = txbDataFolder.Text;
                serverSettings.ItemsInMemoryLimit = (int)numItemsInMemoryLimit.Value;
                serverSettings.MaxSearchResults = (int)numMaxSearchResults.Value;
                // Bounds are saved only in the normal state, so maximized bounds never overwrite
                // the restore size, and a minimized state is never stored.
                if (WindowState == FormWindowState.Normal)
                {
                    Raltanex.MyRepositoryServerConfig.Properties.Settings.Default.MainFormSize = this.Size;
                    Raltanex.MyRepositoryServerConfig.Properties.Settings.Default.MainFormLocation = this.Location;
                }
                if (WindowState != FormWindowState.Minimized)
                {
                    Raltanex.MyRepositoryServerConfig.Properties.Settings.Default.MainFormWindowState = (int)this.WindowState;
                }
                // A non-numeric port text is replaced by the first preset item after a warning; if
                // that also fails to parse, the outer handler reports it.
                try
                {
                    serverSettings.TCPPort = int.Parse(cbPort.Text);
                }
                catch
                {
                    MessageBoxUtils.WarningOk(Raltanex.MyRepositoryServerConfig.Properties.Resources.PortSetDefault);
                    cbPort.SelectedIndex = 0;
                    serverSettings.TCPPort = int.Parse(cbPort.Text);
                }
                Raltanex.MyRepositoryServerConfig.Properties.Settings.Default.CurrentLanguage = cbLanguage.SelectedValue.ToString();

                serverSettings.Save();
                Raltanex.MyRepositoryServerConfig.Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                MessageBoxUtils.WarningOk(Raltanex.MyRepositoryServerConfig.Properties.Resources.ServerSettingsNotSettled + "  " + ExceptionUtils.AddInnerMessages(ex));
            }
        }

        /// <summary>
        /// Sends GetUsers and binds the values of the returned ordered dictionary, showing each
        /// user by its Identity.Name.
        /// </summary>
        private void ReloadUsers()
        {
            netClient.SendCommand(MptCommandsEnum.GetUsers);
            OrderedDictionary users = (OrderedDictionary)ArrayTools.BinaryDeserializeObject(netClient.Receive().ByteData);
            listBoxUsers.DataSource = new ArrayList(users.Values);
            listBoxUsers.DisplayMember = "Identity.Name";
        }

        /// <summary>
        /// The selection index is remembered and restored after the reload, so the list stays at
        /// the same position; a server error reply throws and skips the reload.
        /// </summary>
        private void btnCreateUser_Click(object sender, EventArgs e)
        {
            int lastUserIndex = listBoxUsers.SelectedIndex;
            UserDetail userDetail = new UserDetail();
            if (userDetail.ShowDialog(this) == DialogResult.OK)
            {
                netClient.SendDataCommand(MptCommandsEnum.InsertUser, ArrayTools.BinarySerializeObject(userDetail.UserItem));
                CheckForServerPublicError(netClient.Receive());
            }
            ReloadUsers();
            listBoxUsers.SelectedIndex = lastUserIndex;
        }

        /// <summary>
        /// Sends the edited user with the dialog's password-change flag as a pair; the reply is
        /// checked for a public error before it is deserialized as a user.
        /// </summary>
        private void btnModifyUser_Click(object sender, EventArgs e)
        {
            int lastUserIndex = listBoxUsers.SelectedIndex;
            UserDetail userDetail = new UserDetail(listBoxUsers.SelectedItem as UserItem, true);
            if (userDetail.ShowDialog(this) == DialogResult.OK)
            {
                netClient.SendDataCommand(MptCommandsEnum.UpdateUserAsAdministrator, ArrayTools.BinarySerializeObject(new GenericDuoCBO<UserItem, bool>(userDetail.UserItem, userDetail.ChangePassword)));
                NetDataObject netDataObject = netClient.Receive();
                UserItem modifiedUser = (UserItem)ArrayTools.BinaryDeserializeObject(CheckForServerPublicError(netDataObject).ByteData);
            }
            ReloadUsers();
            listBoxUsers.SelectedIndex = lastUserIndex;
        }

        /// <summary>
        /// The selected user's name fills the confirmation text and its Id is what the server
        /// receives; the list is reloaded only after a confirmed removal.
        /// </summary>
        private void btnRemoveUser_Click(object sender, EventArgs e)
        {
            if (MessageBoxUtils.WarningOkCancel(string.Format(Raltanex.MyRepositoryServerConfig.Properties.Resources.QuestionRemoveUser, (listBoxUsers.SelectedItem as UserItem).Identity.Name)) == DialogResult.OK)
            {
                netClient.SendDataCommand(MptCommandsEnum.RemoveUser, ArrayTools.BinarySerializeObject((listBoxUsers.SelectedItem as UserItem).Id));
                CheckForServerPublicError(netClient.Receive());
                ReloadUsers();
            }
        }

        /// <summary>
        /// Turns a ServerPublicError reply into a NoticeException carrying the server's text; any
        /// other reply is returned unchanged so calls can be chained.
        /// </summary>
        private NetDataObject CheckForServerPublicError(NetDataObject netDataObject)
        {
            if (netDataObject.Command == MptCommandsEnum.ServerPublicError)
            {
                throw new NoticeException((string)ArrayTools.BinaryDeserializeObject(netDataObject.ByteData, typeof(string)));
            }
            return netDataObject;
        }

        /// <summary>
        /// Runs every second from the designer timer and once from Load. Each status-dependent
        /// control follows the Running state, so settings can be edited only while the service is
        /// stopped.
        /// </summary>
        private void timerCheckSercerStatus_Tick(object sender, EventArgs e)
        {
            try
            {
                serviceController.Refresh();

                bool serviceStarted = serviceController.Status == System.ServiceProcess.ServiceControllerStatus.Running;
                tsStatusServerStarted.Value = serviceStarted;
                btnStartServer.Enabled = !serviceStarted;
                btnStopServer.Enabled = serviceStarted;
                cbPort.Enabled = !serviceStarted;
                txbDataFolder.ReadOnly = serviceStarted;
                btnDataFolder.Enabled = !serviceStarted;
                numItemsInMemoryLimit.Enabled = !serviceStarted;
                numMaxSearchResults.Enabled = !serviceStarted;

                // A stopped service always drops the client and disables the user and index tools,
                // whatever the connection state.
                if (!serviceStarted)
                {
                    if (netClient != null)
                    {
                        netClient.StopClient();
                        netClient = null;
                    }
                    gbUsers.Enabled = toolStripIndexes.Enabled = false;
                }

                if (netClient != null)
                {
                    if (netClient.Connected)
                    {
                        gbUsers.Enabled = serviceStarted;
                    }
                }

                if (netClient != null)
                {
                    toolStripIndexes.Enabled = netClient.Connected;
                }

                if (serviceStarted)
                {
                    gbServerSettings.Text = Raltanex.MyRepositoryServerConfig.Properties.Resources.gbRunningServerSettings;
                }
                else
                {
                    gbServerSettings.Text = Raltanex.MyRepositoryServerConfig.Properties.Resources.gbNewServerSettings;
                }

                // Reconnects on each tick while the service runs and no client is connected, so a
                // restarted service is picked up within about one second.
                if (serviceStarted)
                {
                    if (netClient == null || !netClient.Connected)
                    {
                        ConnectToServer("localhost", serverSettings.TCPPort);
                    }
                }

                tsConnectedService.Text = string.Format(Raltanex.MyRepositoryServerConfig.Properties.Resources.ServerIsConnectedTo, serviceController.ServiceName);
            }
            catch
            {
                if (netClient != null)
                {
                    netClient.StopClient();
                    netClient = null;
                }
                tsConnectedService.Text = string.Format(Raltanex.MyRepositoryServerConfig.Properties.Resources.ServerIsNotConnectedTo, serviceController.ServiceName);
                gbUsers.Enabled = toolStripIndexes.Enabled = tsStatusServerStarted.Value = false;
                txbRepositoryID.Text = "";
            }
        }

        /// <summary>
        /// Counts entries per type for the three button captions, then rebinds the grid with a
        /// filter made of one clause per checked type.
        /// </summary>
        private void btnRefreshEvents_Click(object sender, EventArgs e)
        {
            int information = eventLog.Entries.OfType<EventLogEntry>().Where(eventLogEntry => eventLogEntry.EntryType == EventLogEntryType.Information).Select(eventLogEntry => e).Count();
            int warnings = eventLog.Entries.OfType<EventLogEntry>().Where(eventLogEntry => eventLogEntry.EntryType == EventLogEntryType.Warning).Select(eventLogEntry => e).Count();
            int errors = eventLog.Entries.OfType<EventLogEntry>().Where(eventLogEntry => eventLogEntry.EntryType == EventLogEntryType.Error).Select(eventLogEntry => e).Count();
            btnInformation.Text = string.Format(Raltanex.MyRepositoryServerConfig.Properties.Resources.NumInformations, information);
            btnWarnings.Text = string.Format(Raltanex.MyRepositoryServerConfig.Properties.Resources.NumWarnings, warnings);
            btnErrors.Text = string.Format(Raltanex.MyRepositoryServerConfig.Properties.Resources.NumErrors, errors);

            // Clearing the data source first means the grid stays empty when no type button is
            // checked.
            eventLogEntryBindingSource.DataSource = null;
            string filter = "";
            if (btnInformation.Checked)
            {
                filter = string.Format("EntryType = {0}&", EventLogEntryType.Information);
            }
            if (btnWarnings.Checked)
            {
                filter += string.Format("EntryType = {0}&", EventLogEntryType.Warning);
            }
            if (btnErrors.Checked)
            {
                filter += string.Format("EntryType = {0}&", EventLogEntryType.Error);
            }
            // Each clause ends in '&' and the last one is removed, so Information and Error
            // checked give "EntryType = Information&EntryType = Error".
            if (!string.IsNullOrEmpty(filter))
            {
                eventLogEntryBindingSource.Filter = filter.Remove(filter.Length - 1);
                eventLogEntryBindingSource.DataSource = new ExtendedList<EventLogEntry>(eventLog.Entries);
                // Column 1 is bound to Index, so the grid lists entries by index in descending
                // order.
                dataGridViewEvents.Sort(this.dataGridViewEvents.Columns[1], ListSortDirection.Descending);
            }
        }

        /// <summary>
        /// The status label holds the index count, which belongs only to the index tab, so it is
        /// cleared on every tab change.
        /// </summary>
        private void hidableTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            tsStatusGridCount.Text = "";
        }

        /// <summary>
        /// Column 0 is bound to EntryType; its enum value is replaced by the matching icon, other
        /// entry types keep their value, and formatting errors are ignored.
        /// </summary>
        private void dataGridViewEvents_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                try
                {
                    var entryType = (EventLogEntryType)dataGridViewEvents["EntryTypeImageColumn", e.RowIndex].Value;
                    if (entryType == EventLogEntryType.Information)
                    {
                        e.Value = Raltanex.MyRepositoryServerConfig.Properties.Resources.information;
                    }
                    else if (entryType == EventLogEntryType.Warning)
                    {
                        e.Value = Raltanex.MyRepositoryServerConfig.Properties.Resources.warning;
                    }
                    else if (entryType == EventLogEntryType.Error)
                    {
                        e.Value = Raltanex.MyRepositoryServerConfig.Properties.Resources.error;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shows the full text of the first selected row in the read-only box below the grid; a
        /// null message is ignored.
        /// </summary>
        private void dataGridViewEvents_SelectionChanged(object sender, EventArgs e)
        {
            if (dataGridViewEvents.SelectedRows.Count > 0)
            {
                var row = dataGridViewEvents.SelectedRows[0];
                if (row.Index != -1)
                {
                    try
                    {
                        txbMessage.Text = row.Cells["messageDataGridViewTextBoxColumn"].Value.ToString();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Each type button checks itself on click and then rebuilds the grid with the new filter;
        /// the other two handlers do the same.
        /// </summary>
        private void btnInformation_Click(object sender, EventArgs e)
        {
            btnRefreshEvents_Click(this, null);
        }

        private void btnWarnings_Click(object sender, EventArgs e)
        {
            btnRefreshEvents_Click(this, null);
        }

        private void btnErrors_Click(object sender, EventArgs e)
        {
            btnRefreshEvents_Click(this, null);
        }

        /// <summary>
        /// Clears the whole log only after confirmation, then rebuilds the counts and grid.
        /// </summary>
        private void tsClearLog_Click(object sender, EventArgs e)
        {
            if (MessageBoxUtils.WarningOkCancel(Raltanex.MyRepositoryServerConfig.Properties.Resources.ClearLogQuestion) == DialogResult.OK)
            {
                eventLog.Clear();
                btnRefreshEvents_Click(this, null);
            }
        }

        /// <summary>
        /// Runs only while connected; the reply list is wrapped in ExtendedList for the binding
        /// source and sorted by key, column 0, descending.
        /// </summary>
        private void tsBtnReloadIndexes_Click(object sender, EventArgs e)
        {
            if (netClient.Connected)
            {
                this.netClient.SendCommand(MptCommandsEnum.GetFullTextKeys);
                NetDataObject netDataObject = CheckForServerPublicError(this.netClient.Receive());
                bsIndexes.DataSource = new ExtendedList<GenericDuoCBO<string, byte>>((List<GenericDuoCBO<string, byte>>)ArrayTools.BinaryDeserializeObject(netDataObject.ByteData, typeof(List<GenericDuoCBO<string, byte>>), typeof(GenericDuoCBO<string, byte>)));
                this.dataGridViewIndexes.Sort(this.dataGridViewIndexes.Columns[0], ListSortDirection.Descending);
            }
        }

        private void tstxbIndexKeyFilter_TextChanged(object sender, EventArgs e)
        {
            // Typing "abc" sets the filter string "FirstObject%abc"; how it matches depends on
            // ExtendedList.
            bsIndexes.Filter = string.Format("FirstObject%{0}", tstxbIndexKeyFilter.Text);
        }

        /// <summary>
        /// Fires on every list change, including filtering, so the count shown follows the filtered
        /// view.
        /// </summary>
        private void bsIndexes_ListChanged(object sender, ListChangedEventArgs e)
        {
            tsStatusGridCount.Text = string.Format(Raltanex.MyRepositoryServerConfig.Properties.Resources.IndexCount, this.bsIndexes.Count);
        }

        /// <summary>
        /// Nothing is sent when no row is selected or the prompt is cancelled.
        /// </summary>
        private void tsBtnRemoveIndexes_Click(object sender, EventArgs e)
        {
            if (dataGridViewIndexes.SelectedRows.Count == 0 || MessageBoxUtils.InfoOkCancel(string.Format(Raltanex.MyRepositoryServerConfig.Properties.Resources.RemoveIndexes, dataGridViewIndexes.SelectedRows.Count)) != DialogResult.OK)
            {
                return;
            }

            // The key of each selected row is taken from its first cell, bound to FirstObject.
            List<string> keysToRemove = dataGridViewIndexes.SelectedRows.Cast<DataGridViewRow>().Select(row => row.Cells[0].Value.ToString()).ToList();

            this.netClient.SendDataCommand(MptCommandsEnum.RemoveFullTextKeys, ArrayTools.BinarySerializeObject(keysToRemove));
            NetDataObject netDataObject = CheckForServerPublicError(this.netClient.Receive());
            MessageBoxUtils.InfoOk(Raltanex.MyRepositoryServerConfig.Properties.Resources.IndexRemoved);
            this.tsBtnReloadIndexes_Click(this, null);
        }

        /// <summary>
        /// The server answers the rebuild command with a stream of remaining-document counts, and a
        /// negative count ends it.
        /// </summary>
        private void tsBtnRebuildIndexes_Click(object sender, EventArgs e)
        {
            if (MessageBoxUtils.QuestionOkCancel(Raltanex.MyRepositoryServerConfig.Properties.Resources.QuestionRebuildIndexes) != DialogResult.OK)
            {
                return;
            }

            try
            {
                // Both tool strips are disabled so no other command can be sent on the same client
                // while progress replies are still arriving.
                this.toolStripIndexes.Enabled = this.radioToolStrip.Enabled = false;

                this.netClient.SendCommand(MptCommandsEnum.RebuildIndexes);
                int documentsLeft = 0;
                NetDataObject netDataObject;

                // With replies 3, 2, 0 and -1 the label shows 0, 3, 2 and 0, and the loop ends on
                // -1; DoEvents lets the label repaint between blocking receives.
                while (documentsLeft >= 0)
                {
                    tsStatusGridCount.Text = string.Format(Raltanex.MyRepositoryServerConfig.Properties.Resources.NoIndexLeft, documentsLeft.ToString());
                    Application.DoEvents();
                    netDataObject = CheckForServerPublicError(this.netClient.Receive());
                    documentsLeft = (int)ArrayTools.BinaryDeserializeObject(netDataObject.ByteData, typeof(int));
                }

                tsStatusGridCount.Text = "";
                this.toolStripIndexes.Enabled = this.radioToolStrip.Enabled = true;
                MessageBoxUtils.InfoOk(Raltanex.MyRepositoryServerConfig.Properties.Resources.IndexesRebuild);
                this.tsBtnReloadIndexes_Click(this, null);
            }
            finally
            {
                this.toolStripIndexes.Enabled = this.radioToolStrip.Enabled = true;
            }
        }

        /// <summary>
        /// Sets the thread UI culture, thread culture and application culture from the chosen
        /// value.
        /// </summary>
        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            Raltanex.MyRepositoryServerConfig.Properties.Settings.Default.CurrentLanguage = cbLanguage.SelectedValue.ToString();

            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Raltanex.MyRepositoryServerConfig.Properties.Settings.Default.CurrentLanguage);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Raltanex.MyRepositoryServerConfig.Properties.Settings.Default.CurrentLanguage);
            Application.CurrentCulture = new CultureInfo(Raltanex.MyRepositoryServerConfig.Properties.Settings.Default.CurrentLanguage);
        }

        private void linkLabelLicence_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The licence file name is built from the current culture's two-letter language code;
            // if that file is missing, the name built with an empty code is opened.
            string licencePath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), string.Format(GlobalConstants.LICENCE_FILE, Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName));
            if (!File.Exists(licencePath))
            {
                Process.Start(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), string.Format(GlobalConstants.LICENCE_FILE, "")));
            }
            else
            {
                Process.Start(licencePath);
            }
        }

        private void linkLabelHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // For example language "de" looks for "Documentation\de\Documentation.html" under the
            // startup folder and falls back to the file directly in "Documentation".
            string helpPath = string.Format("{0}\\Documentation\\{1}\\Documentation.html", Application.StartupPath, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
            if (!File.Exists(helpPath))
            {
                helpPath = string.Format("{0}\\Documentation\\Documentation.html", Application.StartupPath);
            }
            Process.Start(helpPath);
        }

        /// <summary>
        /// KeyPreview is set on the form, so F1 reaches this handler whichever control has focus.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                linkLabelHelp_LinkClicked(null, null);
            }
        }

        /// <summary>
        /// Opens the address with the shell's default handler.
        /// </summary>
        private void btnDonate_Click(object sender, EventArgs e)
        {
            Process.Start("http://vendor.example/Donate.aspx");
        }

        /// <summary>
        /// Opens a new mail with the shell's default mail handler.
        /// </summary>
        private void linkLabelReportBug_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("mailto:support@vendor.example?subject=Bug:MyRepositoryServer");
        }
    }
}
