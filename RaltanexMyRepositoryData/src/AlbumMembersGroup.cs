/*
 * Holds one album's members keyed by member id, with a flag that can only be raised to mark the
 * group for saving.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Raltanex.MyRepositoryData
{
    public class AlbumMembersGroup 
    {
        public uint AlbumId { get; set; }
        public byte WasChanged { get; private set; }
        public OrderedDictionary AlbumMembers { get; set; }

        public void SetChanged() { WasChanged = 1; }
    }
}
