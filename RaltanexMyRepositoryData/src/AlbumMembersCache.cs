/*
 * Keeps groups of album members in memory keyed by album id, and writes them as one binary file
 * per album under a DATA subfolder. The indexer loads an album's file on first access and appends
 * its group to an insertion-ordered dictionary, while ItemsInMemoryCount tracks members across all
 * groups. Before loading or inserting, ReleaseCache evicts groups from the front of that order,
 * saving changed ones to disk, until the count drops below ItemsInMemoryLimit. The static helpers
 * read and write the same count-then-records format as the cache files, for streams and byte
 * arrays.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using Raltanex.Utils.Exceptions;
using Common;
using Common.CBO;

namespace Raltanex.MyRepositoryData
{
    public class AlbumMembersCache 
    {
        #region Properties & Ctor
    
        private string _cacheFolder;
        public string CacheFolder
        {
            get { return _cacheFolder; }
        }

        /// <summary>
        /// The limit counts album members, not groups, summed over every group in memory; callers
        /// can change it through the setter.
        /// </summary>
        public AlbumMembersCache(string cacheFolder)
        {
            _cacheFolder = cacheFolder + @"\DATA\"; // added the Data subfolder to the repository folder
            ItemsInMemoryLimit = 100000;
        }

        /// <summary>
        /// Keys are album ids and values are AlbumMembersGroup objects; insertion order decides
        /// eviction, because ReleaseCache removes index 0 first.
        /// </summary>
        private OrderedDictionary cacheContainer = new OrderedDictionary();

        public int ItemsInMemoryLimit { get; set; }

        /// <summary>
        /// Number of members held in memory across all groups; load, eviction, insert and remove
        /// adjust it, while InsertAlbumGroup leaves it alone because a new group is empty.
        /// </summary>
        public int ItemsInMemoryCount { get; set; }

        public int Count { get { return cacheContainer.Count; } }

        /// <summary>
        /// Checks memory only, so an album evicted to disk returns false even though the indexer
        /// can still load it.
        /// </summary>
        public bool IsInCache(uint albumId)
        {
            return cacheContainer.Contains(albumId);
        }

        /// <summary>
        /// The buffer is full once the count reaches the limit, e.g. a limit of 100000 and a count
        /// of 100000 give a difference of 0.
        /// </summary>
        public bool IsBufferFull { get { return (ItemsInMemoryLimit - ItemsInMemoryCount) <= 0; } }

        public AlbumMembersGroup this[uint albumId]
        {
            get
            {
                // A missing album is loaded from its file, and FileMode.Open throws if no file
                // exists, so the album must be in memory or have a saved file.
                if (!cacheContainer.Contains(albumId))
                {
                    try
                    {
                        // Eviction runs before the load, so the loaded members can push the count
                        // past the limit until the next ReleaseCache call.
                        ReleaseCache();

                        OrderedDictionary albumMembers = new OrderedDictionary();
                        LoadAlbumMembersOfAlbum(albumId, albumMembers);
                        // A group read from disk keeps WasChanged at 0, so evicting it unchanged
                        // skips the rewrite.
                        cacheContainer.Add(
                            albumId, 
                            new AlbumMembersGroup() { AlbumId = albumId, AlbumMembers = albumMembers });

                        ItemsInMemoryCount += albumMembers.Count;

                        albumMembers = null;
                    }
                    catch (Exception ex)
                    {
                        throw ex; 
                    }
                }

                return (AlbumMembersGroup)cacheContainer[albumId];
            }
        }
        #endregion Properties & Ctor

        #region Cache Handling Methods
        /// <summary>
        /// Evicts the oldest group, saving it if it changed, and recurses until the buffer is no
        /// longer full or nothing is left. Example: with a limit of 100 and a count of 120,
        /// evicting an oldest group of 30 members leaves 90 and stops.
        /// </summary>
        private void ReleaseCache()
        {
            if (IsBufferFull && cacheContainer.Count > 0)
            {
                AlbumMembersGroup albumMembersGroup = (AlbumMembersGroup)cacheContainer[0];
                SaveAlbumMembersGroupToDisk(albumMembersGroup);
                ItemsInMemoryCount -= albumMembersGroup.AlbumMembers.Count;
                albumMembersGroup.AlbumMembers.Clear();
                cacheContainer.Remove(albumMembersGroup.AlbumId);
                albumMembersGroup = null;
                ReleaseCache();
            }
        }

        public void InsertAlbumGroup(uint albumId)
        {
            AlbumMembersGroup albumMembersGroup =
                new AlbumMembersGroup()
                {
                    AlbumId = albumId,
                    AlbumMembers = new OrderedDictionary()
                };
            // Marking the empty group changed makes eviction or SaveToDisk write its file, so a
            // later indexer load of this album finds one; Add throws if the id is already cached.
            albumMembersGroup.SetChanged();

            cacheContainer.Add(albumId, albumMembersGroup);

            albumMembersGroup = null;
        }

        public void InsertAlbumMember(AlbumMember albumMember)
        {
            // Frees room first; the indexer may evict again if it has to load the album.
            ReleaseCache();

            AlbumMembersGroup albumMembersGroup = this[albumMember.AlbumId];

            // The per-album cap is checked before adding, so a full album throws and leaves the
            // group and the count untouched.
            if (albumMembersGroup.AlbumMembers.Count >= GlobalConstants.MAX_ALBUMMEMBERS_IN_ALBUM_COUNT)
            {
                throw new NoticeException(
                    String.Format("Maximum limit for album is {0} items.", GlobalConstants.MAX_ALBUMMEMBERS_IN_ALBUM_COUNT));
            }

            // OrderedDictionary.Add throws ArgumentException if a member with this Id is already
            // in the group.
            albumMembersGroup.AlbumMembers.Add(albumMember.Id, albumMember);

            albumMembersGroup.SetChanged();

            ItemsInMemoryCount++;

            albumMembersGroup = null;
        }

        /// <summary>
        /// Drops the album from memory and deletes its file; a failed delete is ignored, so the
        /// file may remain.
        /// </summary>
        public void RemoveAlbumGroup(uint albumId)
        {
            if (cacheContainer.Contains(albumId))
            {
                AlbumMembersGroup albumMembersGroup = (AlbumMembersGroup)cacheContainer[albumId];
                ItemsInMemoryCount -= albumMembersGroup.AlbumMembers.Count;
                albumMembersGroup.AlbumMembers.Clear();
                cacheContainer.Remove(albumId);
                albumMembersGroup = null;
            }

            string cacheFileName = GetCacheFileName(albumId);
            if (File.Exists(cacheFileName))
            {
                try
                {
                    File.Delete(cacheFileName);
                }
                catch { }
            }
        }

        /// <summary>
        /// Loads the album if needed; a member not found in the group changes nothing and leaves
        /// WasChanged as it was.
        /// </summary>
        public void RemoveAlbumMember(AlbumMember albumMember)
        {
            AlbumMembersGroup albumMembersGroup = this[albumMember.AlbumId];
            if (albumMembersGroup.AlbumMembers.Contains(albumMember.Id))
            {
                albumMembersGroup.AlbumMembers.Remove(albumMember.Id);

                albumMembersGroup.SetChanged();

                ItemsInMemoryCount--;
            }
            albumMembersGroup = null;
        }
        #endregion Cache Handling Methods

        #region Disk Read/Write Methods

        /// <summary>
        /// File layout is an Int32 record count followed by that many records, each read by the
        /// AlbumMember constructor.
        /// </summary>
        public void LoadAlbumMembersOfAlbum(uint albumId, OrderedDictionary albumMembersToFill)
        {
            int records = 0;
            using (FileStream fs = new FileStream(GetCacheFileName(albumId), FileMode.Open))
            {
                using (BinaryReader reader = new BinaryReader(fs))
                {
                    records = reader.ReadInt32();
                    for (int i = 0; i < records; i++)
                    {
                        AlbumMember albumMember = new AlbumMember(reader);
                        albumMembersToFill.Add(albumMember.Id, albumMember);
                        albumMember = null;
                    }
                }
            }
        }

        /// <summary>
        /// WasChanged is never cleared, so every group that has ever changed is rewritten on each
        /// save.
        /// </summary>
        public void SaveToDisk()
        {
            for (int i = 0; i < cacheContainer.Count; i++)
            {
                SaveAlbumMembersGroupToDisk((AlbumMembersGroup)cacheContainer[i]);
            }
        }

        /// <summary>
        /// Returns 0 without writing for unchanged groups, otherwise the number of members written;
        /// FileMode.Create overwrites any older file.
        /// </summary>
        public int SaveAlbumMembersGroupToDisk(AlbumMembersGroup albumMembersGroup)
        {
            if (albumMembersGroup.WasChanged == 0) return 0;

            OrderedDictionary albumMembers = albumMembersGroup.AlbumMembers;

            using (FileStream fs = new FileStream(GetCacheFileName(albumMembersGroup.AlbumId), FileMode.Create))
            {
                using (BinaryWriter writer = new BinaryWriter(fs))
                {
                    writer.Write(albumMembers.Count);
                    for (int i = 0; i < albumMembers.Count; i++)
                    {
                        (albumMembers[i] as AlbumMember).SerializeToStream(writer);
                    }
                }
            }

            return albumMembers.Count;
        }

        #endregion Disk Read/Write Methods
        
        #region Serialization & DeSerialization Binary To/From Streams or Arrays 

        /// <summary>
        /// Disposing the BinaryReader also closes the passed stream, so callers cannot reuse it
        /// afterwards.
        /// </summary>
        public static OrderedDictionary BinaryDeserializeAlbumMembers(Stream albumMembersStream)
        {
            OrderedDictionary result = new OrderedDictionary();
            using (BinaryReader reader = new BinaryReader(albumMembersStream))
            {
                int records = reader.ReadInt32();
                for (int i = 0; i < records; i++)
                {
                    AlbumMember albumMember = new AlbumMember(reader);
                    result.Add(albumMember.Id, albumMember);
                }
            }
            return result;
        }

        public static OrderedDictionary BinaryDeserializeAlbumMembers(byte[] albumMembersData)
        {
            using (MemoryStream ms = new MemoryStream(albumMembersData))
            {
                return BinaryDeserializeAlbumMembers(ms);
            }
        }

        /// <summary>
        /// Reads one record with no count prefix, matching BinarySerializeAlbumMember.
        /// </summary>
        public static AlbumMember BinaryDeserializeAlbumMember(byte[] albumMemberData)
        {
            AlbumMember result;
            using (MemoryStream ms = new MemoryStream(albumMemberData))
            {
                using (BinaryReader reader = new BinaryReader(ms))
                {
                    result = new AlbumMember(reader);
                }
            }

            return result;
        }

        public static byte[] BinarySerializeAlbumMembers(OrderedDictionary albumMembers)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinarySerializeAlbumMembers(albumMembers, ms);
                // The inner call closes ms through its writer, and MemoryStream.ToArray still
                // works on a closed stream.
                return ms.ToArray();
            }
        }
        public static void BinarySerializeAlbumMembers(OrderedDictionary albumMembers, Stream streamToWrite)
        {
            using (BinaryWriter writer = new BinaryWriter(streamToWrite))
            {
                writer.Write(albumMembers.Count);
                for (int i = 0; i < albumMembers.Count; i++)
                {
                    (albumMembers[i] as AlbumMember).SerializeToStream(writer);
                }
            }
        }
        public static byte[] BinarySerializeAlbumMember(AlbumMember albumMember)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    albumMember.SerializeToStream(writer);
                }
                return ms.ToArray();
            }
        }

        #endregion Serialization & DeSerialization Binary To/From Streams or Arrays 

        /// <summary>
        /// Example: a cache folder of "C:\Repo" and id 42 give "C:\Repo\DATA\42.dat".
        /// </summary>
        public string GetCacheFileName(uint albumId)
        {
            return _cacheFolder + albumId+ ".dat"; 
        }
    }
}
