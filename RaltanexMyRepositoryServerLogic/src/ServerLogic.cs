/*
 * Runs the repository server. StartService loads ServerDataContainer, or makes a new one, then
 * opens the AlbumMembersCache, the paged full-text index file and the plug-ins, and starts
 * TcpNetServer. TcpNetServer's OnDataReaded event brings every frame to server_OnDataReaded. Log
 * frames and Connect are handled there at once; every other command runs in Execute under the sync
 * lock. Each handler reads its argument from the frame bytes, checks rights where it does so
 * against the principal Login placed on the thread, changes the data and answers with
 * ServerResponse frames. SaveDatabase and StopService write the container and the changed albums,
 * and reopen or close the index.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using System.Text;
using System.Threading;
using Common;
using Common.CBO;
using Common.Enums;
using MyRepositoryNetwork;
using Raltanex.MyRepositoryData;
using Raltanex.MyRepositoryData.CBO;
using Raltanex.MyRepositoryServerLogic.Properties;
using Raltanex.Utils.Exceptions;
using Utils;

namespace Raltanex.MyRepositoryServerLogic
{
    /// <summary>
    /// The server: keeps the repository (ServerDataContainer, the AlbumMembersCache, the full-text
    /// index and the files under Album&lt;albumId&gt;) and answers the clients' commands through
    /// TcpNetServer. Commands are handled one at a time.
    /// </summary>
    public class ServerLogic
    {
        private const byte SERVER_VERSION = 1;

        private readonly EventLog log;
        /// <summary>
        /// Guards the container, the cache and the index. Execute runs inside it, Login takes it
        /// for its user lookup, and SaveDatabase takes it, so a save never interleaves with a
        /// command.
        /// </summary>
        private readonly object sync = new object();
        private string repositoryPath;
        /// <summary>
        /// Cap on how many members Search and SearchFullText put in one answer.
        /// </summary>
        private int maxSearchResults;
        private TcpNetServer server;
        private AlbumMembersCache cache;
        /// <summary>
        /// PageGroups maps each full-text key to its chain of pages of IndexElements, each holding
        /// a document id and a version. SaveDatabase and RebuildIndexes replace this object, so no
        /// reference to it should be kept across those calls.
        /// </summary>
        private PagedFile<IndexElement> index;
        private ServerPluginContainer plugins;

        /// <summary>
        /// Becomes true only after the TCP server has started. It becomes false at the very start
        /// of StopService, before anything is stopped or saved.
        /// </summary>
        public bool IsStarted { get; private set; }

        public ServerLogic(EventLog log)
        {
            this.log = log;
        }

        /// <summary>
        /// Reads ServerDataContainer.Instance on each use, so it gives whatever container the
        /// latest Load made; until Load has run, Instance is null.
        /// </summary>
        private ServerDataContainer Data { get { return ServerDataContainer.Instance; } }

        /// <summary>
        /// The cast relies on Login having put a UserItem on the handling thread; a
        /// GenericPrincipal there would make it throw InvalidCastException.
        /// </summary>
        private UserItem CurrentUser { get { return (UserItem)Thread.CurrentPrincipal; } }

        #region Start, Stop & Save

        /// <summary>
        /// The container must be loaded before the TCP server starts, because StartServer takes its
        /// RepositoryIdentity. The handler is attached before StartServer, so it is in place when
        /// frames begin to arrive.
        /// </summary>
        public void StartService(string repositoryPath, int tcpPort, int itemsInMemoryLimit, int maxSearchResults, string pluginsFolder)
        {
            this.repositoryPath = repositoryPath;
            this.maxSearchResults = maxSearchResults;
            // Creates the repository folder and its DATA subfolder together; CreateDirectory does
            // nothing for folders that already exist.
            Directory.CreateDirectory(Path.Combine(repositoryPath, "DATA"));

            // Load returns true only when no container file existed and a fresh container holding
            // just the administrator was made; only that case is written to the event log.
            if (ServerDataContainer.Load(Path.Combine(repositoryPath, GlobalConstants.DATA_FILE_SERVERDATACONTAINER)))
                ExceptionUtils.WriteEntryToLog(log, string.Format(Resources.T031, repositoryPath), EventLogEntryType.Information);

            // Trailing slashes are trimmed only for the cache's path, e.g. C:\Repo\ becomes
            // C:\Repo; every other path here goes through Path.Combine, which accepts either form.
            cache = new AlbumMembersCache(repositoryPath.TrimEnd('\\', '/')) { ItemsInMemoryLimit = itemsInMemoryLimit };
            index = new PagedFile<IndexElement>(Path.Combine(repositoryPath, GlobalConstants.DATA_FILE_INDEXES));
            plugins = new ServerPluginContainer(pluginsFolder, log);

            server = new TcpNetServer(tcpPort, SERVER_VERSION);
            server.OnDataReaded += new EventHandler<DataReadedEventArgs>(server_OnDataReaded);
            server.StartServer(Data.RepositoryIdentity);
            IsStarted = true;
        }

        /// <summary>
        /// IsStarted drops first. The finally block saves the container and albums and closes the
        /// index even when StopServer throws, and that exception still reaches the caller
        /// afterwards.
        /// </summary>
        public void StopService()
        {
            IsStarted = false;
            try
            {
                server.StopServer();
            }
            finally
            {
                SaveDatabase();
                // SaveDatabase has just reopened the index, so this Close acts on the fresh object
                // it made.
                index.Close();
            }
        }

        /// <summary>
        /// Writes the container and the changed albums, and reopens the index so that all it holds
        /// is on disk.
        /// </summary>
        public void SaveDatabase()
        {
            lock (sync)
            {
                // Writes the container, then the changed albums, then the index. The lock keeps
                // any command from changing them in between.
                Data.Save(Path.Combine(repositoryPath, GlobalConstants.DATA_FILE_SERVERDATACONTAINER));
                cache.SaveToDisk();
                // The file name is taken before Close, since the new PagedFile opens the same file
                // and replaces the field for every later command.
                string indexFile = index.FileName;
                index.Close();
                index = new PagedFile<IndexElement>(indexFile);
            }
        }

        public static IPAddress GetCurrentIP()
        {
            IPAddress[] addresses = Dns.GetHostAddresses(Dns.GetHostName());
            return addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a))
                ?? IPAddress.Loopback;
        }

        public static string GetCurrentHostName()
        {
            return Dns.GetHostName();
        }

        #endregion

        #region Commands

        /// <summary>
        /// ServerEvent and ServerInternalWarning are logged as information and warning. An internal
        /// error is logged as a warning when its exception is a NoticeException and as an error
        /// otherwise. These cases and Connect return before the lock; Login takes it only for its
        /// lookup.
        /// </summary>
        void server_OnDataReaded(object sender, DataReadedEventArgs e)
        {
            NetDataObject data = e.NetDataObject;
            switch (data.Command)
            {
                case MptCommandsEnum.ServerEvent:
                    ExceptionUtils.WriteEntryToLog(log, data.Message, EventLogEntryType.Information);
                    return;
                case MptCommandsEnum.ServerInternalWarning:
                    ExceptionUtils.WriteEntryToLog(log, data.Message, EventLogEntryType.Warning);
                    return;
                case MptCommandsEnum.ServerInternalError:
                    ExceptionUtils.WriteErrorToLog(log, "", data.PassedException,
                        data.PassedException is NoticeException ? EventLogEntryType.Warning : EventLogEntryType.Error);
                    return;
                case MptCommandsEnum.Connect:
                    Login(data);
                    return;
            }

            lock (sync)
            {
                Execute(data);
            }
        }

        /// <summary>
        /// Sets the thread's principal to the stored user with that name and password hash, or to
        /// the configurator's own user when it connects from this machine; otherwise to no user, so
        /// that TcpNetServer answers AutenticationRequest.
        /// </summary>
        private void Login(NetDataObject data)
        {
            // The client sends a serialized UserItem carrying the name and the password hash. A
            // null hash is read as an empty array, and a stored null hash is read the same way in
            // the lookup, so the two compare alike.
            UserItem request = (UserItem)ArrayTools.BinaryDeserializeObject(data.ByteData);
            string name = request.Identity.Name;
            byte[] hash = request.PasswordAsHash ?? new byte[0];
            UserItem user;

            lock (sync)
            {
                // Both the name, compared ordinally and case-sensitively, and every byte of the
                // hash must match a stored user. The lookup takes the lock because a command on
                // another connection may be changing Users.
                user = Data.Users.Values.Cast<UserItem>().FirstOrDefault(u => u.Identity.Name == name && (u.PasswordAsHash ?? new byte[0]).SequenceEqual(hash));
            }

            if (name == GlobalConstants.SERVER_CONFIG_USER
                && hash.SequenceEqual(ServerDataContainer.EmptyPasswordHash)
                && IPAddress.IsLoopback(((IPEndPoint)data.CurrentClient.Client.RemoteEndPoint).Address))
            {
                user = new UserItem(GlobalConstants.SERVER_CONFIG_USER) { IsAdministrator = true };
            }

            // When no user matches, a principal with an empty name and a null role list is set
            // instead of leaving the earlier one in place.
            Thread.CurrentPrincipal = user ?? (IPrincipal)new GenericPrincipal(new GenericIdentity(""), null);
        }

        /// <summary>
        /// Each case deserializes its argument from ByteData as the type the client serialized,
        /// runs a handler, and mostly answers once with ServerResponse. Handlers that return
        /// nothing answer with a null payload, so the client still gets a reply. A handler that
        /// throws leaves the switch before any reply is sent.
        /// </summary>
        private void Execute(NetDataObject data)
        {
            switch (data.Command)
            {
                case MptCommandsEnum.GetUsers: Reply(data, Data.Users); break;
                case MptCommandsEnum.InsertUser: Reply(data, InsertUser(Read<UserItem>(data))); break;
                case MptCommandsEnum.UpdateUser: Reply(data, UpdateUser(Read<UserItem>(data))); break;
                case MptCommandsEnum.UpdateUserAsAdministrator:
                    // The bool says whether the password hash carried in the UserItem replaces the
                    // stored one.
                    GenericDuoCBO<UserItem, bool> userAndPassword = Read<GenericDuoCBO<UserItem, bool>>(data);
                    Reply(data, UpdateUserAsAdministrator(userAndPassword.FirstObject, userAndPassword.SecondObject));
                    break;
                case MptCommandsEnum.RemoveUser: RemoveUser(Read<ushort>(data)); Reply(data, null); break;

                case MptCommandsEnum.GetCustomProperties: Reply(data, Data.CustomProperties); break;
                case MptCommandsEnum.InsertCustomProperty: Reply(data, InsertCustomProperty(Read<CustomPropertyInfo>(data))); break;
                case MptCommandsEnum.UpdateCustomProperty: Reply(data, UpdateCustomProperty(Read<CustomPropertyInfo>(data))); break;
                // GetCustomProperty throws for an unknown id, so List.Remove only ever receives an
                // item that is present.
                case MptCommandsEnum.RemoveCustomProperty: Data.CustomProperties.Remove(GetCustomProperty(Read<ushort>(data))); Reply(data, null); break;

                case MptCommandsEnum.GetCategories: Reply(data, Data.Categories); break;
                case MptCommandsEnum.InsertCategoryItem: Reply(data, InsertCategory(Read<CategoryItem>(data))); break;
                case MptCommandsEnum.UpdateCategory: Reply(data, UpdateCategory(Read<CategoryItem>(data))); break;
                case MptCommandsEnum.RemoveCategoryItem: RemoveCategory(Read<uint>(data)); Reply(data, null); break;

                case MptCommandsEnum.GetAlbums: Reply(data, Data.Albums); break;
                case MptCommandsEnum.InsertAlbum: Reply(data, InsertAlbum(Read<AlbumItem>(data))); break;
                case MptCommandsEnum.UpdateAlbum: Reply(data, UpdateAlbum(Read<AlbumItem>(data))); break;
                case MptCommandsEnum.UpdateCategoryOfAlbum:
                    // FirstObject is the album id and SecondObject the target category id.
                    GenericDuoCBO<uint, uint> albumAndCategory = Read<GenericDuoCBO<uint, uint>>(data);
                    Reply(data, MoveAlbum(albumAndCategory.FirstObject, albumAndCategory.SecondObject));
                    break;
                case MptCommandsEnum.RemoveAlbum: RemoveAlbum(Read<uint>(data)); Reply(data, null); break;

                // Needs read rights on the album's category; the album's whole member dictionary
                // is then sent.
                case MptCommandsEnum.GetAlbumMembers:
                    uint albumId = Read<uint>(data);
                    CheckAccess(GetAlbum(albumId), DataOperationTypeEnum.Read);
                    ReplyMembers(data, cache[albumId].AlbumMembers);
                    break;
                case MptCommandsEnum.InsertAlbumMember: ReplyMember(data, InsertAlbumMember(data)); break;
                case MptCommandsEnum.InsertVersion: ReplyMember(data, InsertVersion(data)); break;
                case MptCommandsEnum.UpdateAlbumMember:
                    // Member records travel in AlbumMembersCache's own serialized form, not
                    // through ArrayTools.
                    ReplyMember(data, UpdateAlbumMember(AlbumMembersCache.BinaryDeserializeAlbumMember(data.ByteData)));
                    break;
                // Members are updated one at a time. If one fails, the exception leaves the loop
                // with the earlier members already changed, and no reply is sent.
                case MptCommandsEnum.UpdateAlbumMembers:
                    OrderedDictionary updated = new OrderedDictionary();
                    foreach (AlbumMember member in AlbumMembersCache.BinaryDeserializeAlbumMembers(data.ByteData).Values)
                        updated.Add(member.Id, UpdateAlbumMember(member));
                    ReplyMembers(data, updated);
                    break;
                case MptCommandsEnum.UpdateCurrentVersionOfAlbumMember:
                    // The trio holds the album id, the member id and the version number.
                    GenericTrio<uint, uint, short> currentVersion = Read<GenericTrio<uint, uint, short>>(data);
                    ReplyMember(data, SetCurrentVersion(currentVersion.FirstObject, currentVersion.SecondObject, currentVersion.ThirdObject));
                    break;
                case MptCommandsEnum.RemoveAlbumMember: RemoveAlbumMember(Read<GenericDuoCBO<uint, uint>>(data)); Reply(data, null); break;

                case MptCommandsEnum.GetAlbumMemberFile:
                    // VersionFile gives null when the member's folder or that version's file is
                    // missing, and that null is passed to SendFile unchanged.
                    GenericTrio<uint, uint, short> fileVersion = Read<GenericTrio<uint, uint, short>>(data);
                    server.SendFile(data.Command, data.CurrentClient,
                        VersionFile(GetMember(fileVersion, DataOperationTypeEnum.Read), fileVersion.ThirdObject));
                    break;
                case MptCommandsEnum.GetAlbumMemberThumb: SendMemberFile(data, GlobalConstants.ALBUM_MEMBER_THUMB_PREFIX); break;
                case MptCommandsEnum.GetAlbumMemberMiddleThumb: SendMemberFile(data, GlobalConstants.ALBUM_MEMBER_MIDDLE_THUMB_PREFIX); break;
                case MptCommandsEnum.GetFileDetailInfo:
                    GenericTrio<uint, uint, short> detailVersion = Read<GenericTrio<uint, uint, short>>(data);
                    // A missing version file becomes an empty path for FileDetailInfo.
                    Reply(data, new FileDetailInfo(VersionFile(GetMember(detailVersion, DataOperationTypeEnum.Read), detailVersion.ThirdObject) ?? ""));
                    break;

                case MptCommandsEnum.ResizeImage:
                    // The trio's Size supplies the target width and height for Media.ResizeImage.
                    GenericTrio<uint, uint, Size> resize = Read<GenericTrio<uint, uint, Size>>(data);
                    ReplyMember(data, EditImage(resize, HistoryOperationTypeEnum.ResizeImage,
                        image => new Media().ResizeImage(resize.ThirdObject.Width, resize.ThirdObject.Height, image)));
                    break;
                case MptCommandsEnum.RotateFlipImage:
                    GenericTrio<uint, uint, RotateFlipType> rotateFlip = Read<GenericTrio<uint, uint, RotateFlipType>>(data);
                    ReplyMember(data, EditImage(rotateFlip, HistoryOperationTypeEnum.RotateFlipImage, image =>
                    {
                        // The edit works on a copy, so the Bitmap that EditImage opened on the
                        // current file stays as it was and still supplies its RawFormat for the
                        // save.
                        Bitmap result = new Bitmap(image);
                        result.RotateFlip(rotateFlip.ThirdObject);
                        return result;
                    }));
                    break;
                case MptCommandsEnum.ColorEffectOverImage:
                    GenericTrio<uint, uint, float[]> effect = Read<GenericTrio<uint, uint, float[]>>(data);
                    float[] values = effect.ThirdObject;
                    // A null array asks for grayscale. Otherwise the first three values are passed
                    // in order, and an array shorter than three throws IndexOutOfRangeException.
                    ReplyMember(data, EditImage(effect, HistoryOperationTypeEnum.ColorCorrection, image => values == null
                        ? Media.MakeGrayscale3(image)
                        : Media.ChangeBrightnessContrastColor(image, values[0], values[1], values[2])));
                    break;

                case MptCommandsEnum.AppendVoiceComment: ReplyMember(data, AppendVoiceComment(data)); break;
                case MptCommandsEnum.GetVoiceCommentFile: SendMemberFile(data, GlobalConstants.ALBUM_MEMBER_VOICECOMMENT); break;
                case MptCommandsEnum.RemoveVoiceComment: ReplyMember(data, RemoveVoiceComment(Read<GenericDuoCBO<uint, uint>>(data))); break;

                case MptCommandsEnum.Search: ReplyMembers(data, Search(Read<AlbumMemberSearcher>(data))); break;
                case MptCommandsEnum.SearchFullText: ReplyMembers(data, SearchFullText(Read<List<string>>(data))); break;

                case MptCommandsEnum.GetFullTextKeys:
                    // Gives each key together with the UsedChunks count of its page group, as a
                    // byte.
                    Reply(data, index.PageGroups.Select(g => new GenericDuoCBO<string, byte>(g.Key, g.Value.UsedChunks)).ToList());
                    break;
                case MptCommandsEnum.RemoveFullTextKeys: RemoveFullTextKeys(Read<List<string>>(data)); Reply(data, null); break;
                // RebuildIndexes sends its own replies, so this case sends none.
                case MptCommandsEnum.RebuildIndexes: RebuildIndexes(data); break;

                case MptCommandsEnum.GetServerActivity: Reply(data, Data.Activity); break;
                case MptCommandsEnum.GetPlugins:
                    Reply(data, ServerPluginContainer.ServerPlugins.Select(p => new GenericDuoCBO<string, string>(p.FullName, p.Description)).ToList());
                    break;
                case MptCommandsEnum.GetServerMessage:
                    // Three lines, formatted with the repository path, its identity, and the
                    // counts of users, categories, albums and plug-ins.
                    Reply(data, new List<string>()
                    {
                        string.Format(Resources.T032, repositoryPath),
                        string.Format(Resources.T033, Data.RepositoryIdentity),
                        string.Format(Resources.T034, Data.Users.Count, Data.Categories.Count, Data.Albums.Count, ServerPluginContainer.ServerPlugins.Count)
                    });
                    break;
                default:
                    throw new NoticeException(string.Format(Resources.T026, data.Command));
            }
        }

        /// <summary>
        /// A boxed value type must unbox to exactly T, e.g. a boxed int does not unbox to ushort; a
        /// payload of any other type throws InvalidCastException.
        /// </summary>
        private static T Read<T>(NetDataObject data)
        {
            return (T)ArrayTools.BinaryDeserializeObject(data.ByteData);
        }

        private void Reply(NetDataObject data, object result)
        {
            // A null result sends a null payload rather than a serialized null.
            server.SendDataCommand(MptCommandsEnum.ServerResponse, data.CurrentClient, result == null ? null : ArrayTools.BinarySerializeObject(result));
        }

        private void ReplyMember(NetDataObject data, AlbumMember member)
        {
            server.SendDataCommand(MptCommandsEnum.ServerResponse, data.CurrentClient, AlbumMembersCache.BinarySerializeAlbumMember(member));
        }

        private void ReplyMembers(NetDataObject data, OrderedDictionary members)
        {
            server.SendDataCommand(MptCommandsEnum.ServerResponse, data.CurrentClient, AlbumMembersCache.BinarySerializeAlbumMembers(members));
        }

        /// <summary>
        /// Sends one of the files a readable document keeps in its folder (a thumb, its voice
        /// comment); an empty file when there is none.
        /// </summary>
        private void SendMemberFile(NetDataObject data, string fileName)
        {
            // The frame holds the album and member ids, and GetMember checks read rights before
            // any file is sent.
            AlbumMember member = GetMember(Read<GenericDuoCBO<uint, uint>>(data), DataOperationTypeEnum.Read);
            server.SendFile(data.Command, data.CurrentClient, Path.Combine(MemberFolder(member), fileName));
        }

        #endregion

        #region Rights & History

        private void CheckAdministrator()
        {
            // The configurator's user made in Login carries this flag, so it passes; a stored user
            // passes only when IsAdministrator is set.
            if (!CurrentUser.IsAdministrator)
                throw new NoticeException(Resources.T022);
        }

        private void CheckAccess(CategoryItem category, DataOperationTypeEnum operation)
        {
            // Rights are decided per category by HasAccess, from the user's id and the operation;
            // albums and documents take their category's rights.
            if (!category.HasAccess(CurrentUser.Id, operation))
                throw new NoticeException(Resources.T020);
        }

        private void CheckAccess(AlbumItem album, DataOperationTypeEnum operation)
        {
            // A CategoryId with no category throws NoticeException through GetCategory before any
            // rights are checked.
            CheckAccess(GetCategory(album.CategoryId), operation);
        }

        private bool CanRead(AlbumItem album)
        {
            // Applies the same read rule as CheckAccess but returns false instead of throwing, so
            // searches can skip albums.
            return GetCategory(album.CategoryId).HasAccess(CurrentUser.Id, DataOperationTypeEnum.Read);
        }

        /// <summary>
        /// Appends a history entry to the item and a record of the change to the server activity.
        /// </summary>
        private void AddHistory(BaseItem item, HistoryOperationTypeEnum operation, short version, uint? categoryId)
        {
            // A null History list is replaced by a new one, and the list is set back, so the item
            // holds it either way.
            List<HistoryItem> history = item.History ?? new List<HistoryItem>();
            history.Add(new HistoryItem() { OperationType = operation, UserId = CurrentUser.Id, VersionNumber = version, Date = DateTime.Now });
            item.History = history;
            Data.AddActivity(CurrentUser, operation, item.Name, categoryId);
        }

        #endregion

        #region Users

        private UserItem GetUser(ushort userId)
        {
            // The cast to object selects OrderedDictionary's key indexer. A bare ushort would
            // convert to int and pick an entry by position instead. A missing key gives null. The
            // key must be the boxed ushort InsertUser stored, since boxed (int)3 does not equal
            // boxed (ushort)3.
            UserItem user = (UserItem)Data.Users[(object)userId];
            if (user == null)
                throw new NoticeException(string.Format(Resources.T024, userId));
            return user;
        }

        private UserItem InsertUser(UserItem user)
        {
            CheckAdministrator();
            // Names must be unique among users; string == compares them ordinally and
            // case-sensitively.
            if (Data.Users.Values.Cast<UserItem>().Any(u => u.Identity.Name == user.Identity.Name))
                throw new NoticeException(string.Format(Resources.T023, user.Identity.Name));

            // LastUserId is incremented before use, so the administrator made with a new container
            // takes id 1 and the next user 2. Ids of removed users are not given out again.
            user.Id = ++Data.LastUserId;
            user.DateOfInsertToSystem = user.TimeStamp = DateTime.Now;
            Data.Users.Add(user.Id, user);
            return user;
        }

        /// <summary>
        /// A user's own update: comment and password, never the administrator flag.
        /// </summary>
        private UserItem UpdateUser(UserItem user)
        {
            // Users may change only their own record, so the id sent must be the caller's.
            if (user.Id != CurrentUser.Id)
                throw new NoticeException(Resources.T025);

            UserItem stored = GetUser(user.Id);
            stored.Comment = user.Comment;
            // A null hash leaves the stored password as it is.
            if (user.PasswordAsHash != null)
                stored.PasswordAsHash = user.PasswordAsHash;
            stored.TimeStamp = DateTime.Now;
            return stored;
        }

        private UserItem UpdateUserAsAdministrator(UserItem user, bool changePassword)
        {
            CheckAdministrator();
            UserItem stored = GetUser(user.Id);
            stored.Comment = user.Comment;
            stored.IsAdministrator = user.IsAdministrator;
            // With changePassword set, the sent hash replaces the stored one as it is; without it,
            // the stored hash stays.
            if (changePassword)
                stored.PasswordAsHash = user.PasswordAsHash;
            stored.TimeStamp = DateTime.Now;
            return stored;
        }

        private void RemoveUser(ushort userId)
        {
            CheckAdministrator();
            // GetUser throws for an unknown id, so nothing is removed and StopClientByUser is not
            // called in that case.
            Data.Users.Remove(GetUser(userId).Id);
            server.StopClientByUser(userId);
        }

        #endregion

        #region Custom Properties

        private CustomPropertyInfo GetCustomProperty(ushort id)
        {
            // Searches the list by Id, one item after another; an unknown id throws
            // NoticeException.
            CustomPropertyInfo property = Data.CustomProperties.FirstOrDefault(p => p.Id == id);
            if (property == null)
                throw new NoticeException(string.Format(Resources.T041, id));
            return property;
        }

        private CustomPropertyInfo InsertCustomProperty(CustomPropertyInfo property)
        {
            // The client's Id is overwritten with the next counter value, e.g. after property 4
            // the new one gets 5.
            property.Id = ++Data.LastCustomPropertyId;
            property.TimeStamp = DateTime.Now;
            Data.CustomProperties.Add(property);
            return property;
        }

        private CustomPropertyInfo UpdateCustomProperty(CustomPropertyInfo property)
        {
            // The sent object takes the stored one's position, so list order is kept. A missing id
            // throws before anything changes.
            Data.CustomProperties[Data.CustomProperties.IndexOf(GetCustomProperty(property.Id))] = property;
            property.TimeStamp = DateTime.Now;
            return property;
        }

        #endregion

        #region Categories & Albums

        private CategoryItem GetCategory(uint categoryId)
        {
            // GetCategoryById returns null for a missing key, because that is what
            // OrderedDictionary's indexer gives. That null becomes a NoticeException here.
            CategoryItem category = Data.GetCategoryById(categoryId);
            if (category == null)
                throw new NoticeException(string.Format(Resources.T019, categoryId));
            return category;
        }

        private AlbumItem GetAlbum(uint albumId)
        {
            AlbumItem album = Data.GetAlbumById(albumId);
            if (album == null)
                throw new NoticeException(string.Format(Resources.T017, albumId));
            return album;
        }

        private CategoryItem InsertCategory(CategoryItem category)
        {
            // The new id is set before AddHistory, so the activity record carries the category's
            // own new id.
            category.Id = ++Data.LastCategoryId;
            AddHistory(category, HistoryOperationTypeEnum.CreateCategory, 0, category.Id);
            Data.Categories.Add(category.Id, category);
            return category;
        }

        private CategoryItem UpdateCategory(CategoryItem category)
        {
            CategoryItem stored = GetCategory(category.Id);
            CheckAccess(stored, DataOperationTypeEnum.Update);
            stored.Name = category.Name;
            stored.Comment = category.Comment;
            // The access list is replaced as a whole, so the category sent must carry every user's
            // rights, not only the changed ones.
            stored.UserAccessList = category.UserAccessList;
            AddHistory(stored, HistoryOperationTypeEnum.Update, 0, stored.Id);
            return stored;
        }

        private void RemoveCategory(uint categoryId)
        {
            CategoryItem category = GetCategory(categoryId);
            CheckAccess(category, DataOperationTypeEnum.Delete);
            // A category that still holds any album cannot be removed; its albums must be moved or
            // removed first.
            if (Data.Albums.Values.Cast<AlbumItem>().Any(a => a.CategoryId == categoryId))
                throw new NoticeException(Resources.T027);

            Data.Categories.Remove(categoryId);
            Data.AddActivity(CurrentUser, HistoryOperationTypeEnum.RemoveCategory, category.Name, categoryId);
        }

        private AlbumItem InsertAlbum(AlbumItem album)
        {
            // Needs Insert rights on the target category. The cache group is made before the album
            // enters Albums, so cache[album.Id] has an entry for it.
            CheckAccess(GetCategory(album.CategoryId), DataOperationTypeEnum.Insert);
            album.Id = ++Data.LastAlbumId;
            AddHistory(album, HistoryOperationTypeEnum.CreateAlbum, 0, album.CategoryId);
            cache.InsertAlbumGroup(album.Id);
            Data.Albums.Add(album.Id, album);
            return album;
        }

        private AlbumItem UpdateAlbum(AlbumItem album)
        {
            AlbumItem stored = GetAlbum(album.Id);
            CheckAccess(stored, DataOperationTypeEnum.Update);
            stored.Name = album.Name;
            stored.Comment = album.Comment;
            AddHistory(stored, HistoryOperationTypeEnum.Update, 0, stored.CategoryId);
            return stored;
        }

        private AlbumItem MoveAlbum(uint albumId, uint categoryId)
        {
            AlbumItem album = GetAlbum(albumId);
            // Moving needs Update on the current category and Insert on the target, and both are
            // checked before CategoryId changes.
            CheckAccess(album, DataOperationTypeEnum.Update);
            CheckAccess(GetCategory(categoryId), DataOperationTypeEnum.Insert);
            album.CategoryId = categoryId;
            AddHistory(album, HistoryOperationTypeEnum.MoveAlbumToCategory, 0, categoryId);
            return album;
        }

        private void RemoveAlbum(uint albumId)
        {
            AlbumItem album = GetAlbum(albumId);
            CheckAccess(album, DataOperationTypeEnum.Delete);
            // The member ids are copied to a list and taken out of AlbumOfMember, so full-text
            // search stops finding them. Then the cache group, the album, and the Album<id> folder
            // with every file under it are removed.
            foreach (uint memberId in cache[albumId].AlbumMembers.Keys.Cast<uint>().ToList())
                Data.AlbumOfMember.Remove(memberId);

            cache.RemoveAlbumGroup(albumId);
            Data.Albums.Remove(albumId);
            string albumFolder = Path.Combine(repositoryPath, GlobalConstants.ALBUM_PREFIX + albumId);
            if (Directory.Exists(albumFolder))
                Directory.Delete(albumFolder, true);
            Data.AddActivity(CurrentUser, HistoryOperationTypeEnum.RemoveAlbum, album.Name, album.CategoryId);
        }

        #endregion

        #region Documents

        /// <summary>
        /// Each document has its own folder, Album&lt;albumId&gt;\&lt;memberId&gt;, holding every
        /// version as "&lt;version&gt;_&lt;file name&gt;", its thumbs and its voice comment.
        /// </summary>
        private string MemberFolder(AlbumMember member)
        {
            return Path.Combine(repositoryPath, GlobalConstants.ALBUM_PREFIX + member.AlbumId, member.Id.ToString());
        }

        private string VersionFile(AlbumMember member, short version)
        {
            string folder = MemberFolder(member);
            // Finds a version's file by prefix, e.g. version 3 matches "3_report.pdf". A missing
            // folder or no match gives null.
            return Directory.Exists(folder) ? Directory.GetFiles(folder, version + "_*").FirstOrDefault() : null;
        }

        private AlbumMember GetMember(GenericDuoCBO<uint, uint> albumAndMember, DataOperationTypeEnum operation)
        {
            CheckAccess(GetAlbum(albumAndMember.FirstObject), operation);
            // The member must be in the group of the album given, not just anywhere. Casting a
            // null from the indexer is allowed, and that null is checked next.
            AlbumMember member = (AlbumMember)cache[albumAndMember.FirstObject].AlbumMembers[albumAndMember.SecondObject];
            if (member == null)
                throw new NoticeException(string.Format(Resources.T018, albumAndMember.SecondObject));
            return member;
        }

        /// <summary>
        /// Records a change of a document: its history, the server activity, and its album to save.
        /// </summary>
        private void MemberChanged(AlbumMember member, HistoryOperationTypeEnum operation, short version)
        {
            AddHistory(member, operation, version, GetAlbum(member.AlbumId).CategoryId);
            cache[member.AlbumId].SetChanged();
        }

        private string NewVersionFile(AlbumMember member, short version)
        {
            // Only the file-name part of the member's name is kept, e.g. version 2 of
            // "docs\plan.txt" gives "2_plan.txt".
            return Path.Combine(MemberFolder(member), version + "_" + Path.GetFileName(member.Name));
        }

        /// <summary>
        /// Makes the file written as the given version the current one, with its thumbs.
        /// </summary>
        private void AddVersion(AlbumMember member, short version, string fileName, uint length, HistoryOperationTypeEnum operation)
        {
            // Thumbs are made last, from the new version's file; an exception there leaves the
            // version already recorded as current.
            member.FileSize = length;
            member.CurrentVersionNumber = version;
            MemberChanged(member, operation, version);
            CreateThumbs(member, fileName);
        }

        /// <summary>
        /// Reads the SendFile frame that follows an upload command into a new file of the
        /// repository's TEMP folder, with the given extension, since Lexicon and Media choose by it.
        /// </summary>
        private string ReceiveUpload(NetDataObject data, string extension, out uint length)
        {
            // Temp files get a GUID name of 32 hex digits without dashes, followed by the
            // extension, e.g. "<32 hex digits>.pdf".
            string tempFolder = Path.Combine(repositoryPath, "TEMP");
            Directory.CreateDirectory(tempFolder);
            string tempFile = Path.Combine(tempFolder, Guid.NewGuid().ToString("N") + extension);
            // ReadAndSaveFile returns the byte count. If it writes no file, an empty one is made,
            // so the later File.Move has a file to move.
            length = server.ReadAndSaveFile(data.CurrentClient, tempFile);
            if (!File.Exists(tempFile))
                File.WriteAllBytes(tempFile, new byte[0]);
            return tempFile;
        }

        private List<string> GetKeys(string fileName)
        {
            try
            {
                // On any failure, key extraction is only logged as a warning and gives no keys.
                // The document is still stored but is not found by full-text search.
                return global::Common.Lexicon.Lexicon.GetKeysFromDocument(fileName, Encoding.Default);
            }
            catch (Exception ex)
            {
                ExceptionUtils.WriteErrorToLog(log, string.Format(Resources.T040, fileName), ex, EventLogEntryType.Warning);
                return new List<string>();
            }
        }

        /// <summary>
        /// Makes the small and the middle thumb of a version's file; a file that gives none leaves
        /// none.
        /// </summary>
        private void CreateThumbs(AlbumMember member, string fileName)
        {
            // false makes the small thumb, and true the middle one.
            foreach (bool middle in new[] { false, true })
            {
                string thumbFile = Path.Combine(MemberFolder(member), middle ? GlobalConstants.ALBUM_MEMBER_MIDDLE_THUMB_PREFIX : GlobalConstants.ALBUM_MEMBER_THUMB_PREFIX);
                // The old thumb is deleted first, so a version that yields none leaves no thumb
                // from an earlier version. File.Delete does not throw when only the file is
                // missing.
                File.Delete(thumbFile);
                using (Stream thumb = Media.GetThumbFromMediaFile(fileName, middle))
                {
                    if (thumb != null)
                        using (FileStream fs = File.Create(thumbFile))
                            thumb.CopyTo(fs);
                }
            }
        }

        /// <summary>
        /// Inserts a document or a new version of one: the server plug-ins may cancel it, then the
        /// file takes its place, thumbs are made and its full-text keys indexed.
        /// </summary>
        private AlbumMember InsertFile(AlbumMember member, string uploadedFile, uint length, bool isNewVersion)
        {
            // The new version is one past the last, e.g. LastVersionNumber 2 gives version 3 and
            // the file "3_<name>".
            short version = (short)(member.LastVersionNumber + 1);
            string fileName = NewVersionFile(member, version);
            try
            {
                List<string> keys = GetKeys(uploadedFile);
                // Plug-ins run before anything is stored. If one throws, nothing enters the cache
                // or moves, and the finally block still deletes the upload.
                plugins.ExecutePlugins(CurrentUser, ServerPluginType.BeforeInsert, isNewVersion, member, uploadedFile, keys);
                // Only a new document enters the cache; for a new version, the member is already
                // there.
                if (!isNewVersion)
                    cache.InsertAlbumMember(member);

                Directory.CreateDirectory(MemberFolder(member));
                File.Move(uploadedFile, fileName);
                // AlbumOfMember lets SearchFullText find the album of a document id read from the
                // index.
                Data.AlbumOfMember[member.Id] = member.AlbumId;
                AddVersion(member, version, fileName, length, isNewVersion ? HistoryOperationTypeEnum.InsertVersion : HistoryOperationTypeEnum.InsertFile);
                AddKeys(keys, member.Id, version);
                return member;
            }
            finally
            {
                // After a successful move, Delete finds no file; after a failure, it removes the
                // upload.
                File.Delete(uploadedFile);
            }
        }

        private AlbumMember InsertAlbumMember(NetDataObject data)
        {
            AlbumMember member = AlbumMembersCache.BinaryDeserializeAlbumMember(data.ByteData);
            uint length;
            // The file frame is read before any check, so it has been taken off the connection
            // even when a check throws.
            string uploadedFile = ReceiveUpload(data, Path.GetExtension(member.Name), out length);

            CheckAccess(GetAlbum(member.AlbumId), DataOperationTypeEnum.Insert);
            // The id is the counter plus one, but the counter is stored only after InsertFile
            // succeeds, so a failed insert does not use up an id.
            member.Id = Data.LastAlbumMemberId + 1;
            // History always starts empty, whatever the client sent.
            member.History = new List<HistoryItem>();
            InsertFile(member, uploadedFile, length, false);
            Data.LastAlbumMemberId = member.Id;
            return member;
        }

        private AlbumMember InsertVersion(NetDataObject data)
        {
            AlbumMember request = AlbumMembersCache.BinaryDeserializeAlbumMember(data.ByteData);
            uint length;
            string uploadedFile = ReceiveUpload(data, Path.GetExtension(request.Name), out length);

            // A new version needs Update rights. The request supplies only the album and member
            // ids and, through its name, the extension of the upload.
            return InsertFile(GetMember(new GenericDuoCBO<uint, uint>(request.AlbumId, request.Id), DataOperationTypeEnum.Update), uploadedFile, length, true);
        }

        /// <summary>
        /// Takes the name, comment and custom properties of the given member, once the server
        /// plug-ins let it.
        /// </summary>
        private AlbumMember UpdateAlbumMember(AlbumMember member)
        {
            AlbumMember stored = GetMember(new GenericDuoCBO<uint, uint>(member.AlbumId, member.Id), DataOperationTypeEnum.Update);
            // Plug-ins see the member as sent, together with the current version's file or null. A
            // plug-in that throws stops the update before the stored member changes.
            plugins.ExecutePlugins(CurrentUser, ServerPluginType.BeforeUpdate, member, VersionFile(stored, stored.CurrentVersionNumber));

            stored.Name = member.Name;
            stored.Comment = member.Comment;
            // The custom properties are replaced as a whole.
            stored.CustomProperties = member.CustomProperties;
            MemberChanged(stored, HistoryOperationTypeEnum.Update, stored.CurrentVersionNumber);
            return stored;
        }

        private AlbumMember SetCurrentVersion(uint albumId, uint memberId, short version)
        {
            AlbumMember member = GetMember(new GenericDuoCBO<uint, uint>(albumId, memberId), DataOperationTypeEnum.Update);
            // Valid versions run from 1 to LastVersionNumber, e.g. with three versions, 0 and 4
            // are refused.
            if (version < 1 || version > member.LastVersionNumber)
                throw new NoticeException(string.Format(Resources.T029, version));

            member.CurrentVersionNumber = version;
            MemberChanged(member, HistoryOperationTypeEnum.ActiveVersionChanged, version);
            // Thumbs are remade from the chosen version's file, so they match the current version.
            CreateThumbs(member, VersionFile(member, version));
            return member;
        }

        private void RemoveAlbumMember(GenericDuoCBO<uint, uint> albumAndMember)
        {
            AlbumMember member = GetMember(albumAndMember, DataOperationTypeEnum.Delete);
            // A plug-in that throws stops the removal before anything is removed.
            plugins.ExecutePlugins(CurrentUser, ServerPluginType.BeforeRemove, member, VersionFile(member, member.CurrentVersionNumber));

            cache.RemoveAlbumMember(member);
            Data.AlbumOfMember.Remove(member.Id);
            if (Directory.Exists(MemberFolder(member)))
                Directory.Delete(MemberFolder(member), true);
            Data.AddActivity(CurrentUser, HistoryOperationTypeEnum.RemoveFile, member.Name, GetAlbum(member.AlbumId).CategoryId);
        }

        /// <summary>
        /// Saves the edited image of the current version as a new version in the same format.
        /// </summary>
        private AlbumMember EditImage(GenericDuoCBO<uint, uint> albumAndMember, HistoryOperationTypeEnum operation, Func<Bitmap, Image> edit)
        {
            AlbumMember member = GetMember(albumAndMember, DataOperationTypeEnum.Update);
            string currentFile = VersionFile(member, member.CurrentVersionNumber);
            // Only image documents that have a current file can be edited; whether a document is
            // an image is judged from its name.
            if (Media.GetMediaType(member.Name) != MediaType.Image || currentFile == null)
                throw new NoticeException(Resources.T028);

            short version = (short)(member.LastVersionNumber + 1);
            string fileName = NewVersionFile(member, version);
            // Both images are disposed after the save. The edit is written in the current file's
            // format under the new version's name, e.g. an edited JPEG stays a JPEG.
            using (Bitmap original = new Bitmap(currentFile))
            using (Image edited = edit(original))
            {
                edited.Save(fileName, original.RawFormat);
            }

            // The size is read back from the saved file. No full-text keys are added for an edited
            // version.
            AddVersion(member, version, fileName, (uint)new FileInfo(fileName).Length, operation);
            return member;
        }

        private AlbumMember AppendVoiceComment(NetDataObject data)
        {
            GenericDuoCBO<uint, uint> albumAndMember = Read<GenericDuoCBO<uint, uint>>(data);
            uint length;
            // No extension is needed, since the voice comment's file name is fixed.
            string uploadedFile = ReceiveUpload(data, "", out length);
            // The finally block deletes the temp file whether the move happened or a check failed.
            try
            {
                AlbumMember member = GetMember(albumAndMember, DataOperationTypeEnum.Update);
                string voiceFile = Path.Combine(MemberFolder(member), GlobalConstants.ALBUM_MEMBER_VOICECOMMENT);
                // Any earlier voice comment is replaced.
                File.Delete(voiceFile);
                File.Move(uploadedFile, voiceFile);
                MemberChanged(member, HistoryOperationTypeEnum.InsertVoiceComment, member.CurrentVersionNumber);
                return member;
            }
            finally
            {
                File.Delete(uploadedFile);
            }
        }

        private AlbumMember RemoveVoiceComment(GenericDuoCBO<uint, uint> albumAndMember)
        {
            AlbumMember member = GetMember(albumAndMember, DataOperationTypeEnum.Update);
            File.Delete(Path.Combine(MemberFolder(member), GlobalConstants.ALBUM_MEMBER_VOICECOMMENT));
            MemberChanged(member, HistoryOperationTypeEnum.RemoveVoiceComment, member.CurrentVersionNumber);
            return member;
        }

        #endregion

        #region Search & Full-text Index

        /// <summary>
        /// The members of every album whose category the user may read that match, at most
        /// MaxSearchResults of them.
        /// </summary>
        private OrderedDictionary Search(AlbumMemberSearcher searcher)
        {
            OrderedDictionary result = new OrderedDictionary();
            // Albums are copied to a list and members are tried in album order. The scan stops
            // once maxSearchResults are found, e.g. with a limit of 50 the 51st match is never
            // looked at.
            foreach (AlbumItem album in Data.Albums.Values.Cast<AlbumItem>().ToList())
            {
                if (!CanRead(album))
                    continue;
                foreach (AlbumMember member in cache[album.Id].AlbumMembers.Values)
                {
                    if (result.Count >= maxSearchResults)
                        return result;
                    // The container is passed as well, and it serves lookups through
                    // IGetDetailById.
                    if (searcher.EvaulateSearch(member, Data))
                        result.Add(member.Id, member);
                }
            }
            return result;
        }

        /// <summary>
        /// The readable documents whose current version holds every key.
        /// </summary>
        private OrderedDictionary SearchFullText(List<string> keys)
        {
            OrderedDictionary result = new OrderedDictionary();
            HashSet<long> found = null;
            // The query words are joined and run through the Lexicon's normalizer, so they match
            // the form of the stored keys; one word may give several keys or none.
            foreach (string key in global::Common.Lexicon.Lexicon.GetNormalizedKeysFromText(new StringBuilder(string.Join(" ", keys))))
            {
                PagesGroupInfo group;
                // Each element is packed into one long, with the member id shifted left 16 bits
                // and the version in the low 16 bits. For example, member 5 version 2 gives 5 *
                // 65536 + 2 = 327682.
                HashSet<long> withKey = index.PageGroups.TryGetValue(key, out group)
                    ? new HashSet<long>(index.ReadPage(group.StartPagePosition).Select(e => ((long)e.AlbumMemberId << 16) | (ushort)e.Version))
                    : new HashSet<long>();
                // The first key seeds the set and later keys narrow it. A key missing from the
                // index gives an empty set, so the whole result is empty.
                if (found == null)
                    found = withKey;
                else
                    found.IntersectWith(withKey);
            }

            // With no keys at all, found stays null and nothing is returned.
            foreach (long memberAndVersion in found ?? new HashSet<long>())
            {
                // Unpacks a hit, e.g. 327682 >> 16 gives member 5, and (ushort)327682 gives
                // version 2.
                uint memberId = (uint)(memberAndVersion >> 16);
                uint albumId;
                if (result.Count >= maxSearchResults)
                    break;
                if (!Data.AlbumOfMember.TryGetValue(memberId, out albumId))
                    continue;
                AlbumMember member = (AlbumMember)cache[albumId].AlbumMembers[memberId];
                // A hit counts only for the member's current version, so keys of older versions do
                // not match. Members missing from the cache and albums the user cannot read are
                // skipped.
                if (member != null && (ushort)member.CurrentVersionNumber == (ushort)memberAndVersion && CanRead(GetAlbum(albumId)))
                    result.Add(memberId, member);
            }
            return result;
        }

        private void AddKeys(List<string> keys, uint memberId, short version)
        {
            foreach (string key in keys)
            {
                // A new key gets a first page created with the key's UTF-16 bytes, and that page
                // is both its start and its last page.
                if (!index.PageGroups.ContainsKey(key))
                {
                    long start = index.CreatePage(Encoding.Unicode.GetBytes(key));
                    index.PageGroups.Add(key, new PagesGroupInfo() { StartPagePosition = start, LastPagePosition = start });
                }
                // The group info that InsertElementTo returns is written back over the key's
                // entry.
                index.PageGroups[key] = index.InsertElementTo(new IndexElement() { AlbumMemberId = memberId, Version = version }, index.PageGroups[key]);
            }
        }

        private void RemoveFullTextKeys(List<string> keys)
        {
            CheckAdministrator();
            // Only keys present in the index are touched; unknown keys are ignored.
            foreach (string key in keys.Where(k => index.PageGroups.ContainsKey(k)))
            {
                // The group's first page is disabled and the key leaves PageGroups, so searches no
                // longer find it.
                index.DisablePage(index.PageGroups[key].StartPagePosition);
                index.PageGroups.Remove(key);
            }
        }

        /// <summary>
        /// Makes the index anew from every version of every document, answering after each
        /// document with the count still to do, and -1 at the end.
        /// </summary>
        private void RebuildIndexes(NetDataObject data)
        {
            CheckAdministrator();
            string indexFile = index.FileName;
            // The index file is deleted and a new empty one is opened on the same path before any
            // key is added.
            index.Close();
            File.Delete(indexFile);
            index = new PagedFile<IndexElement>(indexFile);

            // All members of all albums are collected first. Every stored version is indexed, not
            // only the current one, while SearchFullText keeps hits of current versions only.
            List<AlbumMember> members = Data.Albums.Keys.Cast<uint>().ToList()
                .SelectMany(albumId => cache[albumId].AlbumMembers.Values.Cast<AlbumMember>().ToList()).ToList();
            for (int i = 0; i < members.Count; i++)
            {
                for (short version = 1; version <= members[i].LastVersionNumber; version++)
                {
                    string fileName = VersionFile(members[i], version);
                    if (fileName != null)
                        AddKeys(GetKeys(fileName), members[i].Id, version);
                }
                // Progress reply, e.g. with 10 members it sends 9 after the first member and 0
                // after the last, then -1. With no members only -1 is sent.
                Reply(data, members.Count - i - 1);
            }
            Reply(data, -1);
        }

        #endregion
    }
}
