/*
 * Read-only view of an album member combined with user, album and category names and custom
 * properties; ClientPlugin hooks take it as a parameter. The file path can be given up front or
 * fetched lazily: while it is empty, reading FilePath asks the IRetreiveAlbumMemberFile helper and
 * caches the result.
 */
using System.Collections.Generic;
using Common.CBO;
using System;

namespace Raltanex.Common.CBO
{
    public class Document
    {
        private Raltanex.Common.Types.IRetreiveAlbumMemberFile clientHelper;
        private string filePath;
        public Document(
            UserItem user,
            AlbumMember albumMember,
            string filePath,
            string albumName,
            string categoryName,
            List<CustomProperty> customProperties,
            Raltanex.Common.Types.IRetreiveAlbumMemberFile clientHelper)
        {
            // Keeps only the user's FullName, not the UserItem, so the user needs an identity when
            // this runs.
            this.User = user.FullName;
            this.Id = albumMember.Id;
            this.Name = albumMember.Name;
            this.AlbumId = albumMember.AlbumId;
            this.filePath = filePath;
            this.CategoryName = categoryName;
            this.AlbumName = albumName;
            this.CurrentVersionNumber = albumMember.CurrentVersionNumber;
            this.CustomProperties = customProperties;
            this.FileSize = albumMember.FileSize;

            // A member with history keeps its stored insert date; one without gets the current
            // time.
            if (albumMember.History == null || albumMember.History.Count == 0)
            {
                this.DateOfInsertToSystem = DateTime.Now;
            }
            else
            {
                this.DateOfInsertToSystem = albumMember.DateOfInsertToSystem;
            }
            this.clientHelper = clientHelper;
        }

        public string User { get; private set; }
        public UInt32 Id { get; private set; }
        public string Name { get; private set; }
        public string FilePath
        {
            get
            {
                // Retrieval repeats on later reads if the helper returned null or empty. With no
                // helper, the path stays as given.
                if (string.IsNullOrEmpty(filePath) && clientHelper != null)
                {
                    // Passes this object, so the helper sees every field the constructor filled.
                    filePath = clientHelper.RetreiveAlbumMemberFile(this);
                }

                return filePath;
            }
        }
        public string CategoryName { get; private set; }
        public UInt32 AlbumId { get; private set; }
        public string AlbumName { get; private set; }
        public Int16 CurrentVersionNumber { get; private set; }
        public UInt32 FileSize { get; private set; }
        public DateTime DateOfInsertToSystem { get; private set; }
        public List<CustomProperty> CustomProperties { get; private set; }
    }
}
