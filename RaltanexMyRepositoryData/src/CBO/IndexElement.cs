/*
 * A fixed-size index entry of a member id and a version, written and read as a 4-byte uint then a
 * 2-byte short, so ElementSize returns 6.
 */
using System;
using System.IO;
using Common.CBO;

namespace Raltanex.MyRepositoryData.CBO
{
    public struct IndexElement : IPagedElement<IndexElement>
    {
        public uint AlbumMemberId { get; set; }
        public short Version { get; set; }

        public void WriteTo(BinaryWriter writer)
        {
            writer.Write(AlbumMemberId);
            writer.Write(Version);
        }

        public void FromReader(BinaryReader reader)
        {
            AlbumMemberId = reader.ReadUInt32();
            Version = reader.ReadInt16();
        }

        public int ElementSize()
        {
            return 4 + 2;
        }
    }
}
