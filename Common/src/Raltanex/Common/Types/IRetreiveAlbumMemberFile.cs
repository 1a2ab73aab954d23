/*
 * Declares two lookup contracts. One turns an album member Document into a string, and the other
 * fetches album and category items by 32-bit id.
 */
using System;
using Common.CBO;
using Raltanex.Common.CBO;

namespace Raltanex.Common.Types
{
    public interface IRetreiveAlbumMemberFile
    {
        string RetreiveAlbumMemberFile(Document albumMember);
    }

    public interface IGetDetailById
    {
        /// <summary>
        /// The global prefix is needed because, inside Raltanex.Common, a plain Common.CBO would
        /// resolve to Raltanex.Common.CBO.
        /// </summary>
        global::Common.CBO.AlbumItem GetAlbumById(UInt32 albumId);
        global::Common.CBO.CategoryItem GetCategoryById(UInt32 categoryId);
    }
}
