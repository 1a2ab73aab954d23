/*
 * Byte-backed codes for a kind of data operation, numbered 0 to 4.
 */
namespace Common.Enums
{
    public enum DataOperationTypeEnum : byte
    {
        Read = 0, Insert = 1, Update = 2, Delete = 3, DontCheckRights = 4
    }
}
