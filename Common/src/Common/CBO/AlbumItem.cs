/*
 * Serializable album record that adds a numeric category link to the named item it inherits from
 * BaseItem.
 */
using System;

namespace Common.CBO
{
    #region AlbumItem
    [Serializable]
    public class AlbumItem : BaseItem
    {
        /// <summary>
        /// Stays zero until CategoryId is assigned, since a UInt32 field defaults to zero.
        /// </summary>
        private UInt32 categoryId;

        public AlbumItem()
        {
        }

        public AlbumItem(string albumName)
            : base(albumName)
        {
        }
        public UInt32 CategoryId
        {
            get
            {
                return this.categoryId;
            }
            set
            {
                this.categoryId = value;
            }
        }
    }
    #endregion
}
