/*
 * Presents a server configuration file as typed properties. The constructor writes
 * GlobalConstants.DEFAULT_SERVER_SETTINGS_XML when the file is missing, then opens it as a mapped
 * exe configuration. Each property reads or writes one appSettings entry. Setters change only the
 * in-memory configuration until Save writes it to disk.
 */
using System;
using System.Configuration;

using System.IO;

namespace Common 
{
    public class ServerSettings
    {
        Configuration config;

        public int MaxSearchResults
        {
            // int.Parse throws on a non-integer value, and a missing key makes the indexer return
            // null, which throws at .Value.
            get { return int.Parse(config.AppSettings.Settings["MaxSearchResults"].Value); }
            set { config.AppSettings.Settings["MaxSearchResults"].Value = value.ToString(); }
        }

        public string RepositoryPath
        {
            get { return config.AppSettings.Settings["RepositoryPath"].Value; }
            set { config.AppSettings.Settings["RepositoryPath"].Value = value; }
        }

        public int ItemsInMemoryLimit
        {
            get { return int.Parse(config.AppSettings.Settings["ItemsInMemoryLimit"].Value); }
            set { config.AppSettings.Settings["ItemsInMemoryLimit"].Value = value.ToString(); }
        }

        public int TCPPort
        {
            get { return int.Parse(config.AppSettings.Settings["TCPPort"].Value); }
            set { config.AppSettings.Settings["TCPPort"].Value = value.ToString(); }
        }

        public ServerSettings(String configFilePath)
        {

            if (!File.Exists(configFilePath))
            {
                File.WriteAllText(configFilePath, GlobalConstants.DEFAULT_SERVER_SETTINGS_XML);
            }

            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = configFilePath;
            config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
        }

        public void Save()
        {
            config.Save();
        }
    }

}
