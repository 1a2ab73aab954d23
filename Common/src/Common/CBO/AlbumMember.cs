/*
 * An album item that adds an album id, a version number, a file size and a dictionary of custom
 * property values keyed by id to BaseItem. Voice-comment state and the latest version number are
 * worked out from the history list parsed by BaseItem. The binary constructor and
 * SerializeToStream read and write the same field order, so the two must change together. The
 * static wrap and unwrap helpers move custom property values between the dictionary and
 * CustomProperty lists. Wrapping is driven by CustomPropertyInfo definitions, and unwrapping by a
 * Document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Common.Enums;
using Raltanex.Common.CBO;

namespace Common.CBO
{
    [System.Serializable]
    public class AlbumMember : BaseItem
    {
        private uint _albumId;

        short currentVersionNumber;
        /// <summary>
        /// Values are stored as object, but string and double are the only types SerializeToStream
        /// and the binary constructor handle; any other type throws there.
        /// </summary>
        Dictionary<ushort, Object> customProperties = new Dictionary<ushort, Object>();

        public AlbumMember() { }

        public AlbumMember(string albumName, uint albumId) : base(albumName) { _albumId = albumId; }

        public uint AlbumId
        {
            get { return _albumId; }
            set { _albumId = value; }
        }

        public short CurrentVersionNumber
        {
            get { return currentVersionNumber; }
            set { currentVersionNumber = value; }
        }

        public bool HasVoiceComment
        {
            get {
                // Each read reparses the history bytes through BaseItem.History.
                return GetHasVoiceComment(this.History);
                }

        }

        /// <summary>
        /// Scans from the newest entry back and stops at the first voice-comment insert or removal,
        /// so the latest of these wins: for [Insert, Remove, Insert] the last Insert gives true. A
        /// null list, an empty one, or one with neither operation gives false.
        /// </summary>
        public  bool GetHasVoiceComment(List<HistoryItem> history)
        {
            if (history == null) return false;
            for (int i = history.Count - 1; i >= 0; i--)
            {
                if (history[i].OperationType == HistoryOperationTypeEnum.InsertVoiceComment)
                    return true;
                else if (history[i].OperationType == HistoryOperationTypeEnum.RemoveVoiceComment)
                    return false;
            }
            return false;
        }

        public short LastVersionNumber
        {
            get
            {
                   return GetLastVersionNumber(this.History);
                }
        }

        /// <summary>
        /// Counts entries whose operation is one of five types (insert file, insert version,
        /// resize, rotate/flip, color correction). For [InsertFile, InsertVoiceComment,
        /// ResizeImage] it returns 2; null history gives 0.
        /// </summary>
        public short GetLastVersionNumber(List<HistoryItem> history)
        {
            if (history == null) return 0;

            short lastversion = 0;
            foreach (HistoryItem his in history)
            {
                if (his.OperationType == HistoryOperationTypeEnum.InsertFile
                    || his.OperationType == HistoryOperationTypeEnum.InsertVersion
                    || his.OperationType == HistoryOperationTypeEnum.ResizeImage
                    || his.OperationType == HistoryOperationTypeEnum.RotateFlipImage
                    || his.OperationType == HistoryOperationTypeEnum.ColorCorrection
                    )
                    lastversion++;
            }

            return lastversion;
        }

        public Dictionary<ushort, Object> CustomProperties
        {
            get { return customProperties; }
            set { customProperties = value; }
        }
    
        public uint FileSize
        { get; set; }

        /// <summary>
        /// Method checks, if actual album member need to reload voice comment.
        /// </summary>
        /// <param name="actualAlbumMember">Newest version of album member from server.</param>
        /// <returns>True if need to reload comment, false if not.</returns>
        public bool NeedReloadVoiceComment(AlbumMember actualAlbumMember)
        {
            // Only when the timestamps differ, walks the newer member's history from newest back.
            // Reaching the entry dated at this copy's timestamp first means no voice-comment
            // change came after it, so false. Hitting a voice-comment insert or removal first
            // gives true.
            if (this.TimeStamp != actualAlbumMember.TimeStamp)
            {
                for (int i = actualAlbumMember.History.Count - 1; i >= 0; i--)
                {
                    if (this.TimeStamp == actualAlbumMember.History[i].Date)
                        return false;
                    else if (actualAlbumMember.History[i].OperationType == HistoryOperationTypeEnum.RemoveVoiceComment || actualAlbumMember.History[i].OperationType == HistoryOperationTypeEnum.InsertVoiceComment)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads fields in exactly the order SerializeToStream writes them. These are id, album id,
        /// comment, name, version, file size and a length-prefixed history block. Then come a count
        /// and that many custom properties, each as id, type-code byte and value.
        /// </summary>
        public AlbumMember(BinaryReader reader)
        {
            this.Id = reader.ReadUInt32();
            this.AlbumId = reader.ReadUInt32();

            this.Comment = reader.ReadString();
            this.Name = reader.ReadString();
            this.CurrentVersionNumber = reader.ReadInt16();
            this.FileSize = reader.ReadUInt32();
            
            int histLen = reader.ReadInt32();
            // Keeps the raw history bytes; they are parsed into HistoryItem entries only when
            // History is read.
            this.historyData = reader.ReadBytes(histLen);

            int customPropCount = reader.ReadInt32();
            for (int i = 0; i < customPropCount; i++)
            {
                UInt16 customPropId = reader.ReadUInt16();
                // The byte holds a System.TypeCode written by SerializeToStream; String and Double
                // are the only ones accepted.
                TypeCode type = (TypeCode)reader.ReadByte();
                switch (type)
                {
                    case TypeCode.String:
                        this.CustomProperties.Add(customPropId, reader.ReadString());
                        break;
                    case TypeCode.Double:
                        this.CustomProperties.Add(customPropId, reader.ReadDouble());
                        break;
                    default:
                        throw new Exception(String.Format("Type {0} is not supported for custom attributes.", type.ToString()));
                }
            }
        }

        public void SerializeToStream(BinaryWriter writer)
        {
            writer.Write(this.Id);
            writer.Write(this.AlbumId);

            // BinaryWriter.Write(string) throws on null, so Comment and Name must be non-null when
            // serializing.
            writer.Write(this.Comment);
            writer.Write(this.Name);
            writer.Write(this.CurrentVersionNumber);
            writer.Write(this.FileSize);
            
            // A null history is written as length 0; the reader gets back an empty array, which
            // History treats the same as null.
            if (this.historyData == null)
            {
                writer.Write(0);
            }
            else
            {
                writer.Write(historyData.Length);
                writer.Write(this.historyData);
            }

            writer.Write(this.CustomProperties.Count);
            foreach (KeyValuePair<UInt16, Object> kv in this.CustomProperties)
            {
                // Convert.GetTypeCode gives TypeCode.Empty for a null value, which reaches the
                // default branch and throws.
                TypeCode tc = Convert.GetTypeCode(kv.Value);
                writer.Write(kv.Key);
                writer.Write((byte)tc);
                switch (tc)
                {
                    case TypeCode.Double:
                        writer.Write((Double)kv.Value);
                        break;
                    case TypeCode.String:
                        if (kv.Value == null)
                            writer.Write(String.Empty);
                        else
                            writer.Write(kv.Value.ToString());
                        break;
                    default:
                        throw new Exception(String.Format("Type {0} is not supported for custom attributes.", tc.ToString()));
                }
            }
        }

        /// <summary>
        /// Builds one CustomProperty per definition, in definition order, taking the member's
        /// stored value when its id is present and null otherwise. Stored ids with no definition
        /// are left out of the result.
        /// </summary>
        public static List<CustomProperty> WrapCustomProp(AlbumMember albumMember, List<CustomPropertyInfo> customPropertiesInfo)
        {
            List<CustomProperty> tmpList = new List<CustomProperty>();

            foreach (CustomPropertyInfo cpi in customPropertiesInfo)
            {
                if (albumMember.CustomProperties.ContainsKey(cpi.Id))
                {
                    tmpList.Add(new CustomProperty(cpi.Id, cpi.Name, cpi.Type, albumMember.CustomProperties[cpi.Id]));
                }
                else
                {
                    tmpList.Add(new CustomProperty(cpi.Id, cpi.Name, cpi.Type, null));
                }

            }
            return tmpList;
        }

        /// <summary>
        /// Adds or overwrites dictionary entries by id, but only for values whose TypeCode equals
        /// the declared Type. A null value has TypeCode.Empty and is skipped, so this never clears
        /// an existing value.
        /// </summary>
        public static void UnwrapCustomProp(AlbumMember albumMember, Document doc)
        {
            foreach (CustomProperty cp in doc.CustomProperties)
            {
                if (Convert.GetTypeCode(cp.Value) == cp.Type) // ak je above [null] neprejde..
                {
                    if (albumMember.CustomProperties.ContainsKey(cp.Id))
                    {
                        albumMember.CustomProperties[cp.Id] = cp.Value;
                    }
                    else
                    {
                        albumMember.CustomProperties.Add(cp.Id, cp.Value);
                    }
                }
            }
        }

    }


}
