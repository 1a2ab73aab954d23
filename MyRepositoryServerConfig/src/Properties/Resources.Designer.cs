namespace Raltanex.MyRepositoryServerConfig.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Raltanex.MyRepositoryServerConfig.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version {0}.
        /// </summary>
        internal static string AssemblyVersion {
            get {
                return ResourceManager.GetString("AssemblyVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear the server event log?.
        /// </summary>
        internal static string ClearLogQuestion {
            get {
                return ResourceManager.GetString("ClearLogQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server message could not be read: .
        /// </summary>
        internal static string ClientServerMessage {
            get {
                return ResourceManager.GetString("ClientServerMessage", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Connected {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Connected", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap dedication2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("dedication2", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap delete {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("delete", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap disconnect {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("disconnect", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap DocumentIndex24 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("DocumentIndex24", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Donate {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Donate", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap error {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("error", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Events {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Events", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap folder {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("folder", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server settings.
        /// </summary>
        internal static string gbNewServerSettings {
            get {
                return ResourceManager.GetString("gbNewServerSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server settings (stop the server to change them).
        /// </summary>
        internal static string gbRunningServerSettings {
            get {
                return ResourceManager.GetString("gbRunningServerSettings", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Help16 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Help16", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keys: {0}.
        /// </summary>
        internal static string IndexCount {
            get {
                return ResourceManager.GetString("IndexCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The full-text indexes were rebuilt..
        /// </summary>
        internal static string IndexesRebuild {
            get {
                return ResourceManager.GetString("IndexesRebuild", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The keys were removed..
        /// </summary>
        internal static string IndexRemoved {
            get {
                return ResourceManager.GetString("IndexRemoved", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap information {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("information", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server address could not be resolved..
        /// </summary>
        internal static string IpNotResolved {
            get {
                return ResourceManager.GetString("IpNotResolved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Documents left to index: {0}.
        /// </summary>
        internal static string NoIndexLeft {
            get {
                return ResourceManager.GetString("NoIndexLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Errors: {0}.
        /// </summary>
        internal static string NumErrors {
            get {
                return ResourceManager.GetString("NumErrors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information: {0}.
        /// </summary>
        internal static string NumInformations {
            get {
                return ResourceManager.GetString("NumInformations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warnings: {0}.
        /// </summary>
        internal static string NumWarnings {
            get {
                return ResourceManager.GetString("NumWarnings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The port is not a number; the default port is set..
        /// </summary>
        internal static string PortSetDefault {
            get {
                return ResourceManager.GetString("PortSetDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rebuild all full-text indexes?.
        /// </summary>
        internal static string QuestionRebuildIndexes {
            get {
                return ResourceManager.GetString("QuestionRebuildIndexes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove the user {0}?.
        /// </summary>
        internal static string QuestionRemoveUser {
            get {
                return ResourceManager.GetString("QuestionRemoveUser", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap RebuildRed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("RebuildRed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Refresh {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Refresh", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove {0} selected keys?.
        /// </summary>
        internal static string RemoveIndexes {
            get {
                return ResourceManager.GetString("RemoveIndexes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected to the service {0}.
        /// </summary>
        internal static string ServerIsConnectedTo {
            get {
                return ResourceManager.GetString("ServerIsConnectedTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not connected to the service {0}.
        /// </summary>
        internal static string ServerIsNotConnectedTo {
            get {
                return ResourceManager.GetString("ServerIsNotConnectedTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The settings could not be saved..
        /// </summary>
        internal static string ServerSettingsNotSettled {
            get {
                return ResourceManager.GetString("ServerSettingsNotSettled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server started.
        /// </summary>
        internal static string ServerStarted {
            get {
                return ResourceManager.GetString("ServerStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server stopped.
        /// </summary>
        internal static string ServerStopped {
            get {
                return ResourceManager.GetString("ServerStopped", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Settings24 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Settings24", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        internal static string StartServer {
            get {
                return ResourceManager.GetString("StartServer", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap StatusBlue24 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("StatusBlue24", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop.
        /// </summary>
        internal static string StopServer {
            get {
                return ResourceManager.GetString("StopServer", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap warning {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("warning", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welcome to the repository server..
        /// </summary>
        internal static string WelcomeMessage {
            get {
                return ResourceManager.GetString("WelcomeMessage", resourceCulture);
            }
        }
    }
}
