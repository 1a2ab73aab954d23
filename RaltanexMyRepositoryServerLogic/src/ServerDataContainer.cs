using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using Common;
using Common.CBO;
using Common.Enums;
using Raltanex.Common.Types;
using Raltanex.MyRepositoryData.CBO;
using Utils;

namespace Raltanex.MyRepositoryServerLogic
{
    /// <summary>
    /// The repository's own data, kept in DataContainer.dat: users, categories, albums, custom
    /// properties, activity, id counters and the repository identity. The documents themselves
    /// live in the AlbumMembersCache files.
    /// </summary>
    [Serializable]
    public class ServerDataContainer : IGetDetailById
    {
        public static ServerDataContainer Instance { get; private set; }

        /// <summary>
        /// The hash of an empty password, as UserDetail and the configurator make it.
        /// </summary>
        public static readonly byte[] EmptyPasswordHash = System.Security.Cryptography.SHA1.Create().ComputeHash(new byte[] { });

        public uint RepositoryIdentity { get; private set; }
        /// <summary>ushort id to UserItem.</summary>
        public OrderedDictionary Users { get; private set; }
        /// <summary>uint id to CategoryItem.</summary>
        public OrderedDictionary Categories { get; private set; }
        /// <summary>uint id to AlbumItem.</summary>
        public OrderedDictionary Albums { get; private set; }
        public List<CustomPropertyInfo> CustomProperties { get; private set; }
        public List<GlobalHistory> Activity { get; private set; }
        /// <summary>
        /// The album of every document, since the full-text index names documents by id alone.
        /// </summary>
        public Dictionary<uint, uint> AlbumOfMember { get; private set; }

        public ushort LastUserId { get; set; }
        public uint LastCategoryId { get; set; }
        public uint LastAlbumId { get; set; }
        public uint LastAlbumMemberId { get; set; }
        public ushort LastCustomPropertyId { get; set; }

        /// <summary>
        /// A new repository holds only the administrator, with an empty password.
        /// </summary>
        private ServerDataContainer()
        {
            RepositoryIdentity = (uint)new Random().Next(1, int.MaxValue);
            Users = new OrderedDictionary();
            Categories = new OrderedDictionary();
            Albums = new OrderedDictionary();
            CustomProperties = new List<CustomPropertyInfo>();
            Activity = new List<GlobalHistory>();
            AlbumOfMember = new Dictionary<uint, uint>();

            UserItem admin = new UserItem(GlobalConstants.USER_ADMIN_NAME);
            admin.Id = ++LastUserId;
            admin.IsAdministrator = true;
            admin.PasswordAsHash = EmptyPasswordHash;
            admin.DateOfInsertToSystem = admin.TimeStamp = DateTime.Now;
            Users.Add(admin.Id, admin);
        }

        /// <summary>
        /// Loads the container from the file, or starts a new one when there is none; returns true
        /// for a new one.
        /// </summary>
        public static bool Load(string fileName)
        {
            if (!File.Exists(fileName))
            {
                Instance = new ServerDataContainer();
                return true;
            }
            Instance = (ServerDataContainer)ArrayTools.BinaryDeserializeObject(File.ReadAllBytes(fileName));
            return false;
        }

        public void Save(string fileName)
        {
            File.WriteAllBytes(fileName, ArrayTools.BinarySerializeObject(this));
        }

        public AlbumItem GetAlbumById(uint albumId)
        {
            return (AlbumItem)Albums[albumId];
        }

        public CategoryItem GetCategoryById(uint categoryId)
        {
            return (CategoryItem)Categories[categoryId];
        }

        public List<CustomPropertyInfo> GetCustomProperties()
        {
            return CustomProperties;
        }

        public void AddActivity(UserItem user, HistoryOperationTypeEnum action, string target, uint? targetCategoryId)
        {
            Activity.Add(new GlobalHistory() { Date = DateTime.Now, UserId = user.Id, Action = action, Target = target, TargetCategoryId = targetCategoryId });
            if (Activity.Count > GlobalConstants.MAX_ACTIVITYLOG_COUNT)
                Activity.RemoveAt(0);
        }
    }
}
