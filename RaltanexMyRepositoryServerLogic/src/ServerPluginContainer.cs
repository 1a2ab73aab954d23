/*
 * Loads server plug-ins from DLL files in a folder and runs one chosen hook on each of them for an
 * album member. The constructor fills a static list that all instances share. ExecutePlugins
 * builds one Document from the member, its album and category, and the custom properties, then
 * passes it to each plug-in in load order. A non-empty reason from any plug-in cancels the
 * operation with a NoticeException; otherwise the custom properties are copied back to the member.
 */
using Common.CBO;
using Raltanex.Common.CBO;
using Raltanex.Common.Types;
using Raltanex.MyRepositoryData;
using Raltanex.MyRepositoryServerLogic.Properties;
using Raltanex.Utils.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Raltanex.MyRepositoryServerLogic
{
    public class ServerPluginContainer
    {
        /// <summary>
        /// Static, so each new container replaces the list that every instance reads.
        /// </summary>
        public static List<ServerPlugin> ServerPlugins { get; private set; }

        public int MyProperty { get; set; }

        public ServerPluginContainer(string pluginsFolder, EventLog log)
        {
            // Set before the folder check, so a missing folder leaves an empty list rather than a
            // stale or null one.
            ServerPlugins = new List<ServerPlugin>();

            if(Directory.Exists(pluginsFolder))
            {
                // Searches only the top level of the folder, not subfolders.
                string[] files = Directory.GetFiles(pluginsFolder, "*.dll");

                foreach(string f in files)
                {
                    try
                    {
                        Assembly assembly = Assembly.LoadFrom(f);
                        Type[] allTypes = assembly.GetExportedTypes();

                        foreach(Type t in allTypes)
                        {
                            // Every exported type assignable to ServerPlugin is instantiated, so a
                            // file can supply several plug-ins; an abstract type or one without a
                            // public parameterless constructor is passed over.
                            if(typeof(ServerPlugin).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                            {
                                ServerPlugin plugin = (ServerPlugin)Activator.CreateInstance(t);
                                ServerPlugins.Add(plugin);
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // A failure to load a file, list its types or construct a plug-in skips
                        // the rest of that file only. Plug-ins already added from the file stay in
                        // the list.
                        Utils.Exceptions.ExceptionUtils.WriteErrorToLog(log, string.Format(Resources.T043, f), ex, EventLogEntryType.Error);
                    }
                }

            }
        }

        public void ExecutePlugins(UserItem user, ServerPluginType pluginType, AlbumMember albumMember, string filePath)
        {
            // Uses the defaults false for the new-version flag and null for the full-text keys.
            ExecutePlugins(user, pluginType, false, albumMember, filePath, null);
        }

        public void ExecutePlugins(UserItem user, ServerPluginType pluginType, bool isInsertingNewVersion, AlbumMember albumMember, string filePath, List<string> fullTextKeys)
        {
            string reason = null;

            // With no plug-ins, or with no album or category found below, the call returns quietly
            // and the member is left untouched.
            if(ServerPlugins == null || ServerPlugins.Count == 0)
            {
                return;
            }

            AlbumItem album = ServerDataContainer.Instance.GetAlbumById(albumMember.AlbumId);

            if(album == null)
            {
                return;
            }
            CategoryItem category = ServerDataContainer.Instance.GetCategoryById(album.CategoryId);

            if(category == null)
            {
                return;
            }

            // One Document is shared by every plug-in, so each plug-in sees the changes made by
            // the ones before it.
            Document document = new Document(user, albumMember, filePath, album.Name, category.Name, AlbumMember.WrapCustomProp(albumMember, ServerDataContainer.Instance.GetCustomProperties()), null);

             
            foreach(ServerPlugin p in ServerPlugins)
            {
                // Any other type calls no hook, so reason stays null and nothing is cancelled.
                switch(pluginType)
                {
                    case ServerPluginType.BeforeInsert:
                        p.BeforeInsert(isInsertingNewVersion,document,fullTextKeys, ref reason);
                        break;

                    case ServerPluginType.BeforeUpdate:
                        p.BeforeUpdate(document, ref reason);
                        break;

                    case ServerPluginType.BeforeRemove:
                        p.BeforeRemove(document, ref reason);
                        break;
                }

                if(!string.IsNullOrEmpty(reason))
                {
                    // The first non-empty reason ends the loop. Later plug-ins don't run, and the
                    // unwrap below is skipped.
                    throw new NoticeException(string.Format("{0}: Operation was cancelled.Reason: {1}", p.FullName, reason));
                }
            }

            // Writes the custom-property values, as changed by the plug-ins, back into the album
            // member.
            AlbumMember.UnwrapCustomProp(albumMember, document);
        }
    }
}
