/*
 * Names the commands, from connecting and authentication through get, insert, update and remove
 * requests to image edits and server reports, as int constants numbered by position.
 */
using Utils;

namespace MyRepositoryNetwork
{
    /// <summary>
    /// No member sets a value, so each is its index from zero: Connect is 0, SendFile is 4 and
    /// GetServerMessage is 51. Inserting or reordering a member renumbers every member after it.
    /// </summary>
    public enum MptCommandsEnum : int
    {
        Connect,
        AutenticationRequest,
        AutenticationSuccess,
        RebuildIndexes,
        SendFile,
        GetPlugins,
        GetUsers,
        GetCustomProperties,
        GetCategories,
        GetAlbums,
        GetAlbumMembers,
        GetAlbumMemberThumb,
        GetAlbumMemberMiddleThumb,
        GetAlbumMemberFile,
        GetFileDetailInfo,
        GetVoiceCommentFile,
        GetServerActivity,
        GetFullTextKeys,
        Search,
        SearchFullText,
        InsertCustomProperty,
        InsertCategoryItem,
        InsertAlbum,
        InsertAlbumMember,
        InsertVersion,
        InsertUser,
        AppendVoiceComment,
        UpdateCategory,
        UpdateCategoryOfAlbum,
        UpdateCustomProperty,
        UpdateAlbumMember,
        UpdateAlbumMembers,
        UpdateCurrentVersionOfAlbumMember,
        UpdateUser,
        UpdateUserAsAdministrator,
        ResizeImage,
        RotateFlipImage,
        ColorEffectOverImage,
        RemoveCustomProperty,
        RemoveCategoryItem,
        RemoveAlbum,
        RemoveAlbumMember,
        RemoveVoiceComment,
        RemoveUser,
        RemoveFullTextKeys,
        ServerPublicError,
        ServerInternalError,
        ServerInternalWarning,
        ServerEvent,
        ServerResponse,
        /// <summary>
        /// UpdateAlbum comes after the server reports, not with the other updates, so its value is
        /// 50. Moving it would shift it and GetServerMessage.
        /// </summary>
        UpdateAlbum,
        GetServerMessage
    }
}
