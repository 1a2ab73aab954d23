/*
 * Shared helpers for the framing that both TcpNetClient and TcpNetServer use, where each packet is
 * one command byte, a four-byte length sector and then that many payload bytes. The helpers build
 * and parse the length sector with BitConverter, so it is in the machine's byte order, and they
 * read it in full from a stream. A short session id can also be derived from a client's endpoint.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Security.Cryptography;
namespace MyRepositoryNetwork
{
    public class MptPotocol
    {
        public const int MPT_CONNECT_PACKET_LENGTH = 9;
        public const int MPT_SESSION_ID_LENGTH = 4;
        public const int MPT_LENGTH_OF_LENGTHSECTOR = 4;
        /// <summary>
        /// The most data that a client may send before it is authenticated; its Connect packet
        /// carries only its UserItem.
        /// </summary>
        public const int MPT_MAX_CONNECT_DATA_LENGTH = 64 * 1024;

        /// <summary>
        /// Packs the four IPv4 address bytes and the port, high byte first, into six bytes. It
        /// hashes them with SHA-1 and keeps digest bytes 0, 3, 8 and 11, so the same endpoint
        /// always yields the same four-byte id.
        /// </summary>
        public static Byte[] GenerateMptSessionId(IPEndPoint ipEndPoint)
        {
            byte[] baForSessionId = new byte[6];
            ipEndPoint.Address.GetAddressBytes().CopyTo(baForSessionId, 0);
            baForSessionId[4] = (byte)(ipEndPoint.Port >> 8);
            baForSessionId[5] = (byte)ipEndPoint.Port;
            byte[] hashedBA = SHA1.Create().ComputeHash(baForSessionId);
            byte[] result = new byte[MPT_SESSION_ID_LENGTH];
            result[0] = hashedBA[0];
            result[1] = hashedBA[3];
            result[2] = hashedBA[8];
            result[3] = hashedBA[11];
            return result;

        }

        /// <summary>
        /// A null array gives a length of zero, so a header still gets its four length bytes.
        /// </summary>
        public static Byte[] GetLengthOfArray(Byte[] dataArray)
        {
            UInt32 dataLength = 0;
            if (dataArray != null)
                dataLength = (uint)dataArray.Length;
            return BitConverter.GetBytes(dataLength);
        }

        /// <summary>
        /// As with GetLengthOfArray, null yields zero; a non-null stream must support Length.
        /// </summary>
        public static Byte[] GetLengthOfStream(Stream stream)
        {
            UInt32 dataLength = 0;
            if(stream != null)
               dataLength = (uint)stream.Length;
            return BitConverter.GetBytes(dataLength);
        }

        /// <summary>
        /// Reads the whole length sector, which TCP may deliver in parts; false when the stream
        /// ends first.
        /// </summary>
        public static bool ReadLengthSector(Stream stream, byte[] legthData)
        {
            int readedBytes = 0, readNow;
            while (readedBytes < MPT_LENGTH_OF_LENGTHSECTOR)
            {
                // Read may return fewer bytes than asked for, so each pass asks only for the rest;
                // a return of 0 means the peer closed before the sector was complete.
                if ((readNow = stream.Read(legthData, readedBytes, MPT_LENGTH_OF_LENGTHSECTOR - readedBytes)) == 0)
                    return false;
                readedBytes += readNow;
            }
            return true;
        }

        /// <summary>
        /// Reads the first four bytes in machine byte order, matching what GetLengthOfArray and
        /// GetLengthOfStream produce.
        /// </summary>
        public static UInt32 GeUInt32FromArray(byte[] legthData)
        {
            return BitConverter.ToUInt32(legthData, 0);
        }
    }

}
