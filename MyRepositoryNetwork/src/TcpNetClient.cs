/*
 * Client side of the command protocol: one TcpClient connection to a fixed server endpoint, over
 * which packets are sent and received one at a time. Connect must run first; it sends the user
 * item and waits for the server's authentication reply. Once connected, the send and receive
 * methods close the connection through StopClient when they fail. The one exception is a
 * server-reported public error in ReceiveFile, which leaves the connection open.
 * OnlineStatusChanged is raised whenever the connection is opened or closed, and a server request
 * for authentication surfaces as AuthenticationException.
 */
using System;
using Utils;
using Raltanex.Utils.Exceptions;
using System.IO;
using Common.Interfaces;
using System.Net.Sockets;
using System.Net;
using Raltanex.MyRepositoryNetwork.Properties;

namespace MyRepositoryNetwork
{
    public class TcpNetClient
    {
        private TcpClient tcpClient;
        private NetworkStream networkStream;
        public event EventHandler OnlineStatusChanged;
        /// <summary>
        /// Never throws: a missing client or a failing check counts as not connected.
        /// </summary>
        public bool Connected
        {
            get 
            {
                bool isConnected = false;
                try
                {
                    if (tcpClient == null)
                        return false;
                    isConnected = tcpClient.Connected;
                }
                catch
                {
                    //do nothing, not connected
                }

                return isConnected;
            }
        }

        private IPAddress _serverAdress;
        private int _serverPort;
        public IPEndPoint RemoteIPEndPoint { get; private set; }
        
        public TcpNetClient(IPAddress serverAdress, int serverPort)
        {
            _serverAdress = serverAdress;
            _serverPort = serverPort;
        }

        /// <summary>
        /// Closes any earlier connection first, so calling it again reconnects. On
        /// AutenticationSuccess the payload is deserialized into the pair the server builds in
        /// AuthenticateClient, its repository identity and server version. Any other reply or
        /// failure closes the connection and is wrapped with Resources.T005. An
        /// AuthenticationException passes through unwrapped, the connection having already been
        /// closed in Receive.
        /// </summary>
        public GenericDuoCBO<uint, byte> Connect(Object userItem, int receiveTimeout)
        {
            try
            {
                StopClient();
                tcpClient = new TcpClient();
                // In milliseconds; it bounds every later blocking read, and a read that times out
                // fails Receive and closes the connection.
                tcpClient.ReceiveTimeout = receiveTimeout;
                tcpClient.Connect(new IPEndPoint(_serverAdress, _serverPort));
                networkStream = tcpClient.GetStream();
                
                RemoteIPEndPoint = tcpClient.Client.RemoteEndPoint as IPEndPoint;
                SendDataCommand(MptCommandsEnum.Connect, ArrayTools.BinarySerializeObject(userItem));

                NetDataObject reply = Receive();
                if (reply.Command == MptCommandsEnum.AutenticationSuccess)
                  return (GenericDuoCBO<uint, byte>)ArrayTools.BinaryDeserializeObject(reply.ByteData, typeof(GenericDuoCBO<uint, byte>));

                // A reply with any other command ends here and is wrapped by the general catch
                // below.
                throw new Exception(Resources.T008);
            }
            catch(AuthenticationException aex)
            {
                throw aex;
            }
            catch (Exception ex)
            {
                StopClient();
                throw new Exception(Resources.T005, ex);
            }
            finally
            {
                // Runs on success and failure alike. StopClient at the start and in the failure
                // path also raise the event, so one call notifies subscribers two or three times.
                if (OnlineStatusChanged != null)
                  OnlineStatusChanged(this, new EventArgs());
            }
                        
        }

        /// <summary>
        /// Can be called when nothing is open: each Close is wrapped so that a null or already
        /// closed object is ignored. Clearing the fields makes Connected false and makes SendStream
        /// refuse to send until Connect runs again.
        /// </summary>
        public void StopClient()
        {
            try
            {
               networkStream.Close();
            }
            catch
            {           
            }
            try
            {
               tcpClient.Close(); 
            }
            catch { }
            networkStream = null;
            tcpClient = null;
            RemoteIPEndPoint = null;
            if (OnlineStatusChanged != null)
                OnlineStatusChanged(this, new EventArgs());

        }

        public void SendFile(string fileName, IProgressable progressControl)
        {
            FileStream fStream = null;
            // An empty name still sends a SendFile packet, with length 0.
            if (String.IsNullOrEmpty(fileName))
            {
                SendStream(MptCommandsEnum.SendFile, null, progressControl);
                return;
            }
            try
            {
                fStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                SendStream(MptCommandsEnum.SendFile, fStream, progressControl);
            }
            catch (Exception ex)
            {
                // A file that can't be opened also drops the connection here; after a SendStream
                // failure this second StopClient finds nothing left to close.
                StopClient();
                throw ex;
            }
            finally 
            {
                if (fStream != null)
                {
                    fStream.Close();
                    fStream.Dispose();
                }
            }

        }

        public void SendCommand(MptCommandsEnum command)
        {
            SendStream(command, null, null);
        }

        /// <summary>
        /// Null data sends just the header with length 0; otherwise the array is sent through a
        /// MemoryStream.
        /// </summary>
        public void SendDataCommand(MptCommandsEnum command, Byte[]data)
        {
            if (data == null)
            {
                SendStream(command, null, null);
                return;
            }
            using (MemoryStream stream = new MemoryStream(data))
            {
                SendStream(command, stream, null);
                stream.Close();
            }
        }

        /// <summary>
        /// Writes the header first: the command byte, then the four-byte length from
        /// GetLengthOfStream, which is 0 when streamToSend is null. The payload follows in chunks
        /// of at most SendBufferSize bytes. It is read from the stream's current position while the
        /// count comes from Length, so a stream not at its start runs out early and raises
        /// EndOfStreamException.
        /// </summary>
        public void SendStream(MptCommandsEnum command, Stream streamToSend, IProgressable progressControl)
        {
            // Refusing here does not call StopClient; the message is Resources.T013.
            if (tcpClient == null || tcpClient.Client == null || !tcpClient.Connected)
                throw new NetClientException(Resources.T013);

            try
            {
                networkStream.WriteByte((Byte)command);
                networkStream.Write(MptPotocol.GetLengthOfStream(streamToSend), 0, MptPotocol.MPT_LENGTH_OF_LENGTHSECTOR);
                if (streamToSend != null)
                {
                    UInt32 sendedLength = 0;
                    UInt32 lengthOfStream = (UInt32)streamToSend.Length;
                    byte[] sendBuffer = new byte[tcpClient.SendBufferSize];
                    UInt32 readedLength = 0;
                    if (progressControl != null)
                        progressControl.Init((int)(lengthOfStream / sendBuffer.Length), null);
                    while (sendedLength < lengthOfStream)
                    {
                        readedLength = lengthOfStream - sendedLength;
                        if (readedLength > sendBuffer.Length)
                            readedLength = (UInt32)sendBuffer.Length;
                        if ((readedLength = (UInt32)streamToSend.Read(sendBuffer, 0, (int)readedLength)) == 0)
                            throw new EndOfStreamException();
                        networkStream.Write(sendBuffer, 0, (int)readedLength);
                        sendedLength += readedLength;
                        if (progressControl != null)
                            progressControl.PerformStep();
                        
                    }
                    if (progressControl != null)
                        progressControl.SetMax();  
                }
                networkStream.Flush();

            }
            catch (NoticeException noticeEx)
            {
                // A NoticeException keeps its own type so its message reaches the caller; every
                // other failure is wrapped with Resources.T002. Both close the connection.
                StopClient();
                throw noticeEx;
            }
            catch(Exception ex)
            {
                StopClient();
                throw new NetClientException(Resources.T002, ex);
            }
        }

        /// <summary>
        /// Reads one whole packet: the command byte, the length sector, then the full payload into
        /// memory. ReadByte returns -1 when the server has closed, which is checked here as the
        /// enum value -1. The server sends AutenticationRequest when its thread has no
        /// authenticated principal, just before it closes; here it becomes an
        /// AuthenticationException. Any other failure, including a receive timeout, closes the
        /// connection and is wrapped with Resources.T004.
        /// </summary>
        public NetDataObject Receive()
        {
            Byte[] byteResult = null;
            try
            {
                MptCommandsEnum recievedCommand = (MptCommandsEnum)networkStream.ReadByte();
                if (recievedCommand == (MptCommandsEnum)(-1))
                    throw new Exception();
                byte[] legthData = new byte[MptPotocol.MPT_LENGTH_OF_LENGTHSECTOR];
                if (!MptPotocol.ReadLengthSector(networkStream, legthData))
                   throw new System.Exception();
                UInt32 recievedDataLength = MptPotocol.GeUInt32FromArray(legthData);
                // For a length of 0, ByteData stays null.
                if (recievedDataLength > 0)
                {
                    byteResult = ReadFromStream(recievedDataLength, networkStream);
                }

                if (recievedCommand == MptCommandsEnum.AutenticationRequest)
                    throw new AuthenticationException(Resources.T012);

                return new NetDataObject(recievedCommand, byteResult, tcpClient);
            }
            catch(AuthenticationException aex)
            {
                StopClient();
                throw aex;
            }
            catch (Exception ex)
            {
                StopClient();
                throw new NetClientException(Resources.T004, ex);
            }
           
        }

        /// <summary>
        /// Allocates the whole payload up front and fills it in reads of at most ReceiveBufferSize
        /// bytes; a zero-byte read means the peer closed before sending all of it.
        /// </summary>
        private Byte[] ReadFromStream(UInt32 lengthOfData, NetworkStream netStream)
        {
            int bytesRecieved = 0,readBytes=0;
            Byte[] byteResult = new Byte[lengthOfData];
            while (bytesRecieved < lengthOfData)
            {
                if ((lengthOfData - bytesRecieved) < tcpClient.Client.ReceiveBufferSize)
                {
                    readBytes = netStream.Read(byteResult, bytesRecieved, (int)(lengthOfData - bytesRecieved));
                }
                else
                {
                    readBytes = netStream.Read(byteResult, bytesRecieved, tcpClient.Client.ReceiveBufferSize);
                }
                if (readBytes == 0)
                    throw new System.Exception();
                bytesRecieved += readBytes;
            }
            return byteResult;
        }

        /// <summary>
        /// Reads one packet header and writes its payload straight to filePath, created or
        /// overwritten, without holding it all in memory, and returns the payload length. A
        /// ServerPublicError packet instead carries a serialized string, the reply the server sends
        /// when a handler throws NoticeException. That string is thrown as NoticeException, and
        /// unlike other failures it leaves the connection open, since that packet's payload was
        /// read in full.
        /// </summary>
        public UInt32 ReceiveFile(IProgressable progressControl, string filePath)
        {
            Byte[] byteResult = null;
            MptCommandsEnum recievedCommand;
            int bytesRecieved = 0;
            try
            {
                recievedCommand = (MptCommandsEnum)networkStream.ReadByte();
                if (recievedCommand == (MptCommandsEnum)(-1))
                    throw new Exception();
                byte[] legthData = new byte[MptPotocol.MPT_LENGTH_OF_LENGTHSECTOR];
                if (!MptPotocol.ReadLengthSector(networkStream, legthData))
                    throw new System.Exception();
                UInt32 recievedDataLength = MptPotocol.GeUInt32FromArray(legthData);
                if (recievedCommand == MptCommandsEnum.AutenticationRequest)
                    throw new AuthenticationException(Resources.T012);

                if (recievedCommand == MptCommandsEnum.ServerPublicError)
                {
                    byteResult = ReadFromStream(recievedDataLength, networkStream);
                    string errString = (string)ArrayTools.BinaryDeserializeObject(byteResult, typeof(string));
                    throw new NoticeException(errString);
                        
                }

                // One buffer is reused for every read, so each chunk is written to the file before
                // the next read overwrites it.
                byteResult = new byte[tcpClient.Client.ReceiveBufferSize];
                int readbytes = 0;

                if (progressControl != null)
                    progressControl.Init((int)(recievedDataLength / tcpClient.Client.ReceiveBufferSize), filePath);
                // A length of 0 still creates an empty file.
                using (FileStream fStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    while (bytesRecieved < recievedDataLength)
                    {
                        if ((recievedDataLength - bytesRecieved) < byteResult.Length)
                        {
                            readbytes = networkStream.Read(byteResult, 0, (int)(recievedDataLength - bytesRecieved));
                        }
                        else
                        {
                            readbytes = networkStream.Read(byteResult, 0, byteResult.Length);
                        }
                        if (readbytes == 0)
                            throw new System.Exception();
                        bytesRecieved += readbytes;
                        if (progressControl != null)
                            progressControl.PerformStep();
                        fStream.Write(byteResult, 0, readbytes);
                    }
                }
                if (progressControl != null)
                    progressControl.SetMax();
                return recievedDataLength;

            }
            catch(AuthenticationException aex)
            {
                StopClient();
                throw aex;
            }
            catch (NoticeException netEx)
            {
                throw netEx;
            }
            catch (Exception ex)
            {
                StopClient();
                throw new NetClientException(Resources.T004, ex);
            }
        }

        /// <summary>
        /// Reads only the header and hands back the live network stream with the announced length.
        /// The payload is still on the wire, so the caller must read exactly DataLength bytes from
        /// NetStream before any receive method is called again. ServerPublicError gets no special
        /// handling here.
        /// </summary>
        public NetDataObject ReceiveStream()
        {
            try
            {
                MptCommandsEnum recievedCommand = (MptCommandsEnum)networkStream.ReadByte();
                if (recievedCommand == (MptCommandsEnum)(-1))
                    throw new Exception();
                byte[] legthData = new byte[MptPotocol.MPT_LENGTH_OF_LENGTHSECTOR];
                if (!MptPotocol.ReadLengthSector(networkStream, legthData))
                    throw new System.Exception();
                UInt32 recievedDataLength = MptPotocol.GeUInt32FromArray(legthData);
                if (recievedCommand == MptCommandsEnum.AutenticationRequest)
                    throw new AuthenticationException(Resources.T012);

                return new NetDataObject(recievedCommand, networkStream,recievedDataLength, tcpClient);

            }
            catch (AuthenticationException aex)
            {
                StopClient();
                throw aex;
            }
            catch (Exception ex)
            {
                StopClient();
                throw new NetClientException(Resources.T004, ex);
            }

        }


        
    }
}
