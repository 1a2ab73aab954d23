/*
 * Byte-backed codes for the operation that a HistoryItem records.
 */
namespace Common.Enums
{
    /// <summary>
    /// The byte base keeps HistoryItem.OperationType to offset 0 alone, before UserId starts at
    /// offset 1.
    /// </summary>
    public enum HistoryOperationTypeEnum : byte
    {
        InsertFile = 0, CreateCategory = 1, CreateAlbum = 2, InsertVersion = 3, InsertVoiceComment = 4,
        Update = 5, MoveAlbumToCategory = 6, ActiveVersionChanged = 7, ResizeImage = 8, RotateFlipImage = 9,
        ColorCorrection = 10, RemoveVoiceComment = 11, RemoveCategory = 12, RemoveAlbum = 13, RemoveFile = 14
    }
}
