using System.IO;

namespace Common
{
    /// <summary>
    /// All constarts used by the server.
    /// </summary>
    public class GlobalConstants
    {
        #region Global ---------------------------------------------------

        /// <summary>
        /// Format template; {0} has to be filled with string.Format before the name is used.
        /// </summary>
        public const string LICENCE_FILE = @"Licence{0}.txt"; //0 CODE
        public const string SERVICE_NAME = "MyRepositoryServer";
        public const int SERVER_SAVETODISK_PERIOD = 600000;
        public const int CLIENT_RECEIVE_TIMEOUT = 90000;
        public const int SERVER_RECEIVE_TIMEOUT = 0;
        /// <summary>
        /// 204800 equals 200 × 1024.
        /// </summary>
        public const int MAX_THUMB_SIZE = 204800;
        /// <summary>
        /// This is the seeking depth in albummembers.dat file for delete album cooperition.
        /// Dont use this value greater then 9999999999999 - (this value)
        /// </summary>
        public const int MAX_ALBUMMEMBERS_IN_ALBUM_COUNT = 5000;//Default value is  5000
        public const int MAX_LARGE_ICON_COUNT = 1000;//Default value is  1000
        public const int MAX_ACTIVITYLOG_COUNT = 500;//Default value is  500

        /// <summary>
        /// For version management >= 1000 and = 9999999999999 - (this value)
        /// </summary>
        public const long VERSION_SEPARATOR = 5000000000;// Total size of VersionNumber must have 10 decimals. (After change total value area is 9 decimals).

        /// <summary>
        /// This is the folder name under the Application.System folder.
        /// </summary>
        public const string DEFAULT_DATA_FOLDER = @"MyRepository\";

        public const int COUNT_TO_APPLICATION_DOEVENTS = 10;//Default value is  10

        #endregion

        #region File Names

        public const string DATA_FILE_USERS = @"Users.dat";
        public const string DATA_FILE_CUSTOM_PROPERTIES = @"CustomProperties.dat";
        public const string DATA_FILE_ALBUMS = @"Albums.dat";
        /// <summary>
        /// Format template with {0}, unlike DATA_FILE_ALBUMMEMBERS below, which is a plain file
        /// name.
        /// </summary>
        public const string DATA_FILE_ALBUM_MEMBERS = @"AlbumMembers{0}.dat";
        public const string DATA_FILE_CATEGORIES = @"Categories.dat";
        public const string DATA_FILE_SERVERDATACONTAINER = @"DataContainer.dat";
        public const string DATA_FILE_ALBUMMEMBERS = @"AlbumMembers.dat";
        public const string DATA_FILE_INDEXES = @"Indexes.dat";
        /// <summary>
        /// Plain folder name with no separators, unlike DATA_FOLDER and CLIENT_TEMP_FOLDER.
        /// </summary>
        public const string CLIENT_CACHE_FOLDER = @"MyRepositoryClientCache";
        /// <summary>
        /// Leading and trailing backslashes. Path.Combine treats a second path that starts with a
        /// backslash as rooted and drops the first part, so direct concatenation suits these
        /// values.
        /// </summary>
        public const string DATA_FOLDER = @"\DATA\";
        public const string CLIENT_TEMP_FOLDER = @"\TEMP\";
        public const string USER_ADMIN_NAME = "admin";
        public const string APP_SETTINGS_FILE = "MptSettings.xml";
        #endregion

        #region Database Parameters

        /// <summary>
        /// 1048576 equals 1024 × 1024.
        /// </summary>
        public const int MEM_RELEASE_ON = 1048576;
        #endregion

        #region Album -----------------------------------------------

        #region Album-Members Attachments

        /// <summary>
        /// Album id is used for to prefix album folder name.
        /// </summary>
        public const string ALBUM_PREFIX = "Album";

        /// <summary>
        /// The file name of the voice comment which is saved in Album-Member. 
        /// </summary>
        public const string ALBUM_MEMBER_VOICECOMMENT = "VoiceComment";

        /// <summary>
        /// The thumbfilename of the Album-Member which is saved in Album-Member filesystem. 
        /// </summary>
        public const string ALBUM_MEMBER_THUMB_PREFIX = "Thumb";

        public const string ALBUM_MEMBER_MIDDLE_THUMB_PREFIX = "MiddleThumb";
        #endregion

        #endregion

        #region Server Const

        public const string LOG_SOURCE = "MRServer 1.0";
        public const string LOG_NAME = "MyRepository";
        /// <summary>
        /// Starts with a backslash, so it can be appended straight to a directory path that has no
        /// trailing separator.
        /// </summary>
        public const string SERVER_CONFIG_FILE = @"\MyRepositoryServer.config";
        public const string SERVER_CONFIG_USER = "LocalConfigurator26041984";
        public const string SERVER_PLUGINS_FOLDER = @"ServerPlugins";
        public const string CLIENT_PLUGINS_FOLDER = @"ClientPlugins";
        #endregion

        #region Client Const

        public const int MAX_WORD_LENGTH = 25;

        #endregion

        #region Log Messsages Const

        //Server
        public const string LOG_CONFIG_USER = @"%SERVER_CONFIGURATOR%";

        #endregion

        /// <summary>
        /// Default server settings with the keys MaxSearchResults, RepositoryPath,
        /// ItemsInMemoryLimit and TCPPort. The attribute quotes are escaped so the whole XML stays
        /// one C# literal.
        /// </summary>
        public const string DEFAULT_SERVER_SETTINGS_XML = "<?xml version=\"1.0\" encoding=\"utf-8\" ?><configuration><appSettings><add key=\"MaxSearchResults\" value=\"5000\"/><add key=\"RepositoryPath\" value=\"\"/><add key=\"ItemsInMemoryLimit\" value=\"100000\"/><add key=\"TCPPort\" value=\"10600\"/></appSettings></configuration>";
        /// <summary>
        /// Uses single quotes, so no escaping is needed. Its root is appSettings, not configuration
        /// as in the server XML above.
        /// </summary>
        public const string DEFAULT_APP_SETTINGS_XML = "<?xml version='1.0' encoding='utf-8' ?><appSettings><RepositoryPath></RepositoryPath></appSettings>";
    }

}
