/*
 * Holds one unit that TcpNetServer and TcpNetClient pass around. It is either a received packet,
 * with its command and either the whole payload or the open stream still carrying it, or a
 * server-side status, warning or error. Each constructor fixes Command to match its kind, and only
 * NetStream and PassedException can be changed afterwards.
 */
using System;
using System.Net.Sockets;
using Raltanex.Utils.Exceptions;
using Raltanex.MyRepositoryNetwork.Properties;
namespace MyRepositoryNetwork
{
    public class NetDataObject
    {
        private byte[] byteData;
        private uint dataLength;
        private NetworkStream netStream;
        private MptCommandsEnum command;
        private TcpClient currentClient;
        private Exception passedException;
        private string _message;




        public byte[] ByteData
        {
            get { return byteData; }
        }

        public uint DataLength
        {
            get { return dataLength; }
        }

        public NetworkStream NetStream
        {
            get { return netStream; }
            set { netStream = value; }
        }

        public MptCommandsEnum Command
        {
            get { return command; }
        }

        public TcpClient CurrentClient
        {
            get { return currentClient; }
        }

        public Exception PassedException
        {
            get { return passedException; }
            set { passedException = value; }
        }

        public string Message
        {
            get { return _message; }
        }

        /// <summary>
        /// Error form: Command is ServerInternalError and the exception travels in PassedException.
        /// </summary>
        public NetDataObject(Exception ex, TcpClient tcpClient)
        {
            command = MptCommandsEnum.ServerInternalError;
            passedException = ex;
            currentClient = tcpClient;
        }

        /// <summary>
        /// Command is ServerInternalWarning when isWarning is set, else ServerEvent. The text is
        /// prefixed with the client's remote endpoint; if that can't be read, because the client is
        /// null or its socket is gone, the plain message with a note is kept instead.
        /// </summary>
        public NetDataObject(string message,TcpClient tcpClient, bool isWarning)
        {
            command = MptCommandsEnum.ServerEvent;
            if (isWarning)
                command = MptCommandsEnum.ServerInternalWarning;
            try
            {
                _message = tcpClient.Client.RemoteEndPoint.ToString() + " :" + message;
            }
            catch
            {
                _message = message + " TcpClient is null.";
            }
            currentClient = tcpClient;
        }


        /// <summary>
        /// DataLength stays 0 for a null payload. The client must be non-null, since its stream is
        /// fetched here.
        /// </summary>
        public NetDataObject(MptCommandsEnum _mptCmdByte, byte[] _byteDataData, TcpClient _currentClient)
        {
            command = _mptCmdByte;
            byteData = _byteDataData;
            currentClient = _currentClient;
            if (_byteDataData != null)
                dataLength = (uint)byteData.Length;
            netStream = _currentClient.GetStream();
        }

        /// <summary>
        /// The payload is left unread on _netStream, so whoever takes this object must read exactly
        /// DataLength bytes from it before the next packet header can be read.
        /// </summary>
        public NetDataObject(MptCommandsEnum _mptCmdByte, NetworkStream _netStream,uint _streamLength, TcpClient _currentClient)
        {
            command = _mptCmdByte;
            netStream = _netStream;
            currentClient = _currentClient;
            dataLength = _streamLength;
        }

    }
}
