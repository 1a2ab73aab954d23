/*
 * Packs one history record into 13 bytes. The typed fields sit at fixed offsets, and byte0 to
 * byte12 overlay that same memory, so the record can be read or written one byte at a time.
 */
using System;
using System.Runtime.InteropServices;
using Common.Enums;

namespace Common.CBO
{
	[StructLayout(LayoutKind.Explicit)]
    public struct HistoryItem
	{
		[FieldOffset(0)]
        public HistoryOperationTypeEnum OperationType;
		[FieldOffset(1)]
        public UInt16 UserId;
        [FieldOffset(3)]
        public Int16 VersionNumber;
        /// <summary>
        /// Date takes eight bytes, offsets 5 through 12, so it shares storage with byte5 to byte12.
        /// </summary>
        [FieldOffset(5)]
        public DateTime Date;

        /// <summary>
        /// The one-byte type, two-byte user id, two-byte version and eight-byte date add up to 1 +
        /// 2 + 2 + 8 = 13.
        /// </summary>
        public const int HISTORY_LENGTH = 13;
        
        //offsets
        [FieldOffset(0)]
        public byte byte0;
        [FieldOffset(1)]
        public byte byte1;
        [FieldOffset(2)]
        public byte byte2;
        [FieldOffset(3)]
        public byte byte3;
        [FieldOffset(4)]
        public byte byte4;
        [FieldOffset(5)]
        public byte byte5;
        [FieldOffset(6)]
        public byte byte6;
        [FieldOffset(7)]
        public byte byte7;
        [FieldOffset(8)]
        public byte byte8;
        [FieldOffset(9)]
        public byte byte9;
        [FieldOffset(10)]
        public byte byte10;
        [FieldOffset(11)]
        public byte byte11;
        [FieldOffset(12)]
        public byte byte12;
    }
}
