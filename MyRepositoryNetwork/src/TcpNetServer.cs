/*
 * Server side of the same framing: a dedicated thread accepts connections and hands each to a
 * thread-pool work item that runs ClientThread for that connection's lifetime. Every connection is
 * first authenticated, and then each received packet is passed to OnDataReaded handlers, which run
 * on that client's thread. The same event also carries status messages, warnings and errors.
 * clientContainer maps each TcpClient to its thread and user and is locked wherever entries are
 * added, fetched or removed, since StopClient, StopClientByUser and StopServer can run on threads
 * other than the client's own. StartServer must run before clients can connect, and StopServer
 * ends the listener and all clients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Security.Cryptography;
using Utils;
using System.IO;
using Raltanex.Utils.Exceptions;
using System.Net;
using System.Collections.Specialized;
using Common;
using Common.CBO;
using Raltanex.MyRepositoryNetwork.Properties;




namespace MyRepositoryNetwork
{
    public class TcpNetServer
    {
        TcpListener tcpListener;
        Thread listenThread;
        /// <summary>
        /// Both are sent to each authenticated client in the AutenticationSuccess payload.
        /// </summary>
        private uint repositoryIdentity;
        private byte serverVersion;

        public event EventHandler<DataReadedEventArgs> OnDataReaded;
        

        /// <summary>
        /// Keyed by TcpClient; each value is a GenericTrio of the client, the thread serving it and
        /// its UserItem, which stays null until authentication succeeds. The insertion order lets
        /// StopServer and StopClientByUser walk it by index.
        /// </summary>
        OrderedDictionary clientContainer = new OrderedDictionary();

        public TcpNetServer(int listenPort, byte serverVersion)
        {
            this.serverVersion = serverVersion;
            tcpListener = new TcpListener(new IPEndPoint(IPAddress.Any, listenPort));
          
        }

        /// <summary>
        /// A failing listener Start is wrapped with Resources.T006, and the listen thread is then
        /// never started.
        /// </summary>
        public void StartServer(uint _repositoryIdentity)
        {
            listenThread = new Thread(new ThreadStart(Listen));
            repositoryIdentity = _repositoryIdentity;
            try
            {
                tcpListener.Start();
            }
            catch(Exception ex)
            {
                throw new Exception(Resources.T006, ex);
            }
               listenThread.Start();
        }

        public void StopClientByUser(ushort userId)
        {
            // Walks from the end so that entries removed by StopClient do not shift the indices
            // still to be visited.
            for (int index = clientContainer.Count - 1; index >= 0; index--)
            {
                GenericTrio<TcpClient, Thread, UserItem> item;
                // Read under the lock, but stop and abort outside it: the aborted thread may
                // itself be waiting for the lock in its own StopClient.
                lock (clientContainer)
                {
                    // Another thread may have removed entries since the loop bound was read.
                    if (index >= clientContainer.Count)
                        continue;
                    item = (GenericTrio<TcpClient, Thread, UserItem>)clientContainer[index];
                }
                if (item.ThirdObject != null && 
                        item.ThirdObject.Id == userId)
                {
                    Thread tr = item.SecondObject;
                    // Closing the socket removes the entry, so when the aborted thread's finally
                    // calls StopClient again, it returns at once.
                    StopClient(item.FirstObject);
                    try
                    {
                       tr.Abort();
                    }
                    catch{}
                }
            }
        }

        /// <summary>
        /// Aborts the accept loop, stops the listener, then stops clients one at a time. Each pass
        /// fetches entry 0 under the lock and stops it outside; StopClient removes that entry, so
        /// the loop ends once the container is empty.
        /// </summary>
        public void StopServer()
        {
            listenThread.Abort();
            tcpListener.Stop();
            listenThread = null;
            tcpListener = null;

            while (true)
            {
                GenericTrio<TcpClient, Thread, UserItem> item;
                lock (clientContainer)
                {
                    if (clientContainer.Count == 0)
                        break;
                    item = (GenericTrio<TcpClient, Thread, UserItem>)clientContainer[0];
                }
                Thread tr = item.SecondObject;
                StopClient(item.FirstObject);
                try
                {
                  tr.Abort();
                }
                catch{}
            }  
        }

        /// <summary>
        /// Returns at once for null or a client no longer registered, so repeated calls for one
        /// client do nothing. Otherwise it reports the disconnect with the user's name through
        /// OnDataReaded while the lock is held, then closes the stream and socket and removes the
        /// entry.
        /// </summary>
        private void StopClient(TcpClient tcpClient)
        {
          // The client's own thread and StopServer may stop the same client at once.
          lock (clientContainer)
          {
            if (tcpClient == null || !clientContainer.Contains(tcpClient))
                return;
            string userDescription = string.Empty;
            try
            {
                // ThirdObject is null before authentication, so the lookup throws and
                // Resources.T017 is used instead; the configuration user is logged under its log
                // name.
                userDescription =
                      ((GenericTrio<TcpClient, Thread, UserItem>)clientContainer[tcpClient]).ThirdObject.FullName;
                if (userDescription == GlobalConstants.SERVER_CONFIG_USER)
                    userDescription = GlobalConstants.LOG_CONFIG_USER;
            }
            catch { userDescription = Resources.T017; }
            userDescription = userDescription.Insert(0, "User: ");
            
            if(OnDataReaded != null)
              OnDataReaded(this, new DataReadedEventArgs(new NetDataObject(Resources.T009 + userDescription,tcpClient,false)));
            
            try
            {
              tcpClient.GetStream().Close();
            }
            catch { }
            
            try
            {
              tcpClient.Close();
            }
            catch { }
           
            clientContainer.Remove(tcpClient);
            tcpClient = null;
          }
        }

        /// <summary>
        /// Blocks in AcceptTcpClient and queues each connection on the thread pool. The loop ends
        /// only with an exception, from the abort in StopServer or from the listener being stopped.
        /// </summary>
        public void Listen()
        {
            while(true)
            {
                TcpClient tcpClient = tcpListener.AcceptTcpClient();
                // A value of 0 lets reads wait without a time limit, so a silent client keeps its
                // pool thread.
                tcpClient.ReceiveTimeout = 0;
                ThreadPool.QueueUserWorkItem(new WaitCallback(ClientThread), tcpClient);
                
                
            }
        }

        public void ClientThread(Object client)
        {
            TcpClient tcpClient = (TcpClient)client;

            #region Set Culture
            // Makes resource lookups on this thread follow the thread's formatting culture.
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            #endregion

            // A pool thread still holds the principal of the client it served before.
            Thread.CurrentPrincipal = null;

            // Registered before authentication, with no user yet, so StopServer can also close
            // connections that are still authenticating.
            lock (clientContainer)
            clientContainer.Add(tcpClient, new GenericTrio<TcpClient, Thread,UserItem>(tcpClient, Thread.CurrentThread, null));
            try
            {
              // The principal that a handler set on this thread during AuthenticateClient is
              // stored as the entry's UserItem, so that principal must be a UserItem.
              if (AuthenticateClient(tcpClient))
                lock (clientContainer)
                ((GenericTrio<TcpClient, Thread,UserItem>)clientContainer[tcpClient]).ThirdObject = 
                                           (UserItem)Thread.CurrentPrincipal;
              while (true)
              {
                  try
                  {
                      // Checked on every pass, so a handler that clears or replaces the principal
                      // ends the session. This is also the path taken right after a failed
                      // authentication, and the client turns AutenticationRequest into
                      // AuthenticationException.
                      if (Thread.CurrentPrincipal == null || !Thread.CurrentPrincipal.Identity.IsAuthenticated)
                      {
                          SendCommand(MptCommandsEnum.AutenticationRequest, tcpClient);
                          break;
                      }
                    
                     NetDataObject recievedObject = ReadNetDataObject(tcpClient);

                     // A null means the client closed cleanly between packets.
                     if (recievedObject == null)
                     {
                         break;
                     }
                    
                     if (OnDataReaded != null)
                        OnDataReaded(this, new DataReadedEventArgs(recievedObject));


                  }
                  catch(NoticeException noticeEx)
                  {
                    // Sent back as a ServerPublicError packet holding the serialized message,
                    // which the client's ReceiveFile rethrows as NoticeException. The error is
                    // also reported, and the loop keeps serving this client.
                    SendDataCommand(MptCommandsEnum.ServerPublicError, tcpClient, ArrayTools.BinarySerializeObject(noticeEx.Message));  
                    if(OnDataReaded != null)
                      OnDataReaded(this, new DataReadedEventArgs(new NetDataObject(noticeEx, tcpClient)));
                  }
              }
            }
            catch (ThreadAbortException tae)
            {
              
                // An abort from StopClientByUser or StopServer is reported as a warning, not as an
                // error.
                if (OnDataReaded != null)
                    OnDataReaded(this, new DataReadedEventArgs(new NetDataObject(tae.Message, tcpClient, true)));
            }
            catch (Exception ex)
            {
                if (OnDataReaded != null)
                    OnDataReaded(this, new DataReadedEventArgs(new NetDataObject(ex, tcpClient)));
            }
            finally
            {
                // Always unregisters and closes the client; after a stop from another thread the
                // entry is already gone and this returns at once.
                StopClient(tcpClient);
            }
        }

        /// <summary>
        /// Reads one whole packet into memory. Returns null only when the stream ends before a
        /// command byte, which ClientThread treats as a clean close; an end inside a header or
        /// payload, or any other failure, raises an exception with Resources.T003. maxDataLength is
        /// checked before allocating: AuthenticateClient passes 65536, so a first packet announcing
        /// 70000 bytes is rejected without its payload being read.
        /// </summary>
        public NetDataObject ReadNetDataObject(TcpClient tcpClient, UInt32 maxDataLength = UInt32.MaxValue)
        {
            Byte[] byteResult = null;
            MptCommandsEnum recievedCommand;
            int bytesRecieved = 0;
            int leftBytes = 0;
            NetDataObject retVal = null;
            NetworkStream netStream;
            byte[] legthData;
            UInt32 recievedDataLength;
            try
            {
                netStream = tcpClient.GetStream();
                recievedCommand = (MptCommandsEnum)netStream.ReadByte();
                if (recievedCommand == (MptCommandsEnum)(-1))
                    return null;
                legthData = new byte[MptPotocol.MPT_LENGTH_OF_LENGTHSECTOR];
                if (!MptPotocol.ReadLengthSector(netStream, legthData))
                    throw new Exception(Resources.T003);
                recievedDataLength = MptPotocol.GeUInt32FromArray(legthData);
                if (recievedDataLength > maxDataLength)
                    throw new Exception(Resources.T003);
                if (recievedDataLength > 0)
                {
                    byteResult = new byte[recievedDataLength];
                    bytesRecieved = 0;
                    leftBytes = 0;
                    while (bytesRecieved < recievedDataLength)
                    {
                        // Each read asks for at most ReceiveBufferSize bytes, and a 0 return means
                        // the client closed in the middle of the payload.
                        leftBytes = (int)recievedDataLength - bytesRecieved;
                        if (leftBytes > tcpClient.ReceiveBufferSize)
                            leftBytes = tcpClient.ReceiveBufferSize;
                        int readNow = netStream.Read(byteResult, bytesRecieved, leftBytes);
                        if (readNow == 0)
                            throw new Exception(Resources.T003);
                        bytesRecieved += readNow;
                    }
                        
                }
                retVal = new NetDataObject(recievedCommand, byteResult, tcpClient);
                byteResult = null;//throw data to garbage
                // Forces a full collection only after payloads larger than
                // GlobalConstants.MEM_RELEASE_ON bytes.
                if (recievedDataLength > GlobalConstants.MEM_RELEASE_ON)
                   GC.Collect();

            }
            catch (ThreadAbortException tae)
            {
                // Kept apart from the general catch so an abort is not wrapped with
                // Resources.T003.
                throw tae;
            }
            catch (Exception ex)
            {
                throw new Exception(Resources.T003, ex);
            }
            return retVal;
        }


        /// <summary>
        /// Expects the next packet on tcpClient to be SendFile, as the client's SendFile writes it,
        /// and streams its payload into fileName, created or overwritten; returns the payload
        /// length. A length of 0 creates no file. On any failure the file at fileName is deleted
        /// before the exception is rethrown, also when the failure came before this call opened it.
        /// </summary>
        public UInt32 ReadAndSaveFile(TcpClient tcpClient, string fileName)
        {
            FileStream fStream = null;
            bool hasError = false;
            try 
            {
                // Any other command byte, or -1 at the end of the stream, is rejected with
                // Resources.T014.
                if(tcpClient.GetStream().ReadByte() != (int)MptCommandsEnum.SendFile)
                    throw new Exception(Resources.T014);
                byte [] recievedDataLength = new byte[MptPotocol.MPT_LENGTH_OF_LENGTHSECTOR];

                if (!MptPotocol.ReadLengthSector(tcpClient.GetStream(), recievedDataLength))
                    throw new Exception(Resources.T014);
                UInt32 realDataLength = MptPotocol.GeUInt32FromArray(recievedDataLength);
                

                if (realDataLength > 0)
                {
                    fStream = new FileStream(fileName, FileMode.Create);
                    UInt32 readedLength = 0;
                    UInt32 leftLength=0;
                    byte[] readBuffer = new byte[tcpClient.ReceiveBufferSize];
                    int readedBytes = 0;
                    while (readedLength < realDataLength)
                    {
                        leftLength = realDataLength - readedLength;
                        if (leftLength > readBuffer.Length)
                            leftLength = (uint)readBuffer.Length;
                        if ((readedBytes = tcpClient.GetStream().Read(readBuffer, 0, (int)leftLength)) == 0)
                            throw new Exception(Resources.T014);
                        readedLength += (uint)readedBytes;
                        fStream.Write(readBuffer, 0, readedBytes);
                    }
                }

                return realDataLength;
            }
            catch (Exception ex)
            {
                hasError = true;
                throw;
            }
            finally
            {
                if (fStream != null)
                    fStream.Close();
                if (hasError)
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch { }
                }
            }

        }

        /// <summary>
        /// An empty name or a missing file sends the command with length 0, the same packet that an
        /// empty file produces. Send failures are reported by SendStream rather than thrown; only a
        /// failure to open the file propagates.
        /// </summary>
        public void SendFile(MptCommandsEnum command, TcpClient recipient, string fileName)
        {
            FileStream fStream = null;
            if (String.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                SendStream(command, recipient, null);
                return;
            }
            try
            {
               fStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
               SendStream(command, recipient, fStream);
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

        public void SendCommand(MptCommandsEnum command, TcpClient recipient)
        {
            SendStream(command, recipient, null);
        }

        /// <summary>
        /// Null data sends only the header; otherwise the bytes go through a MemoryStream.
        /// </summary>
        public void SendDataCommand(MptCommandsEnum command, TcpClient recipient, byte[] data)
        {
            if (data == null)
            {
                SendStream(command, recipient, null);
                return;
            }
            using (MemoryStream stream = new MemoryStream(data))
            {
                SendStream(command, recipient, stream);
                stream.Close();
            }
        }

        /// <summary>
        /// Writes the same header and chunked payload as the client's SendStream. Failures are not
        /// thrown: they are reported through OnDataReaded as a ServerInternalWarning with
        /// Resources.T007 and the inner messages, so the call itself does not show whether the
        /// client got the data. The connection is not closed here.
        /// </summary>
        public void SendStream(MptCommandsEnum command, TcpClient recipient, Stream streamToSend)
        {

            try
            {
                recipient.GetStream().WriteByte((Byte)command);
                recipient.GetStream().Write(MptPotocol.GetLengthOfStream(streamToSend), 0, MptPotocol.MPT_LENGTH_OF_LENGTHSECTOR);
                if (streamToSend != null)
                {
                    UInt32 sendedLength = 0;
                    UInt32 lengthOfStream = (UInt32)streamToSend.Length;
                    byte[] sendBuffer = new byte[recipient.SendBufferSize];
                    UInt32 readedLength = 0;
                    while (sendedLength < lengthOfStream)
                    {
                        readedLength = lengthOfStream - sendedLength;
                        if (readedLength > sendBuffer.Length)
                            readedLength = (UInt32)sendBuffer.Length;
                        if ((readedLength = (UInt32)streamToSend.Read(sendBuffer, 0, (int)readedLength)) == 0)
                            throw new EndOfStreamException();
                        recipient.GetStream().Write(sendBuffer, 0, (int)readedLength);
                        sendedLength += readedLength;

                    }
                }
                recipient.GetStream().Flush();

            }
            catch (Exception ex)
            {
                if (OnDataReaded != null)
                    OnDataReaded(this, new DataReadedEventArgs(
                                      new NetDataObject(
                                         Resources.T007 
                                              + ExceptionUtils.AddInnerMessages(ex), recipient,true)));
            }
        }

        /// <summary>
        /// Reads the first packet, capped at MPT_MAX_CONNECT_DATA_LENGTH. It succeeds only if that
        /// packet is Connect and an OnDataReaded handler, run synchronously on this thread with it,
        /// leaves an authenticated Thread.CurrentPrincipal. Success sends AutenticationSuccess
        /// carrying repositoryIdentity and serverVersion, which the client's Connect deserializes,
        /// then logs the user and returns true. Every other outcome returns false without a reply,
        /// and ClientThread then sends AutenticationRequest. A client that closes before sending
        /// anything makes ReadNetDataObject return null, and the failing netData.Command access is
        /// reported below as a warning.
        /// </summary>
        public bool AuthenticateClient(TcpClient tcpClient)
        {
         try
         {
           NetDataObject netData = ReadNetDataObject(tcpClient, MptPotocol.MPT_MAX_CONNECT_DATA_LENGTH);
           #region CLIENT AUTENTICATION
           if (OnDataReaded != null)
               OnDataReaded(this, new DataReadedEventArgs(
                                      new NetDataObject(Resources.T016, tcpClient,false)));
           
           #region Get Userinfo from DataBase
           if (netData.Command == MptCommandsEnum.Connect)
           {
               DataReadedEventArgs eventArgs = new DataReadedEventArgs(netData);
               if (OnDataReaded != null)
                   OnDataReaded(this, eventArgs);
               if (Thread.CurrentPrincipal != null && Thread.CurrentPrincipal.Identity.IsAuthenticated)
               {
                   SendDataCommand(MptCommandsEnum.AutenticationSuccess, tcpClient,
                       ArrayTools.BinarySerializeObject(
                            new GenericDuoCBO<uint, byte>(this.repositoryIdentity, this.serverVersion)));

                   // The configuration user is logged under GlobalConstants.LOG_CONFIG_USER, as in
                   // StopClient.
                   if (OnDataReaded != null)
                       if (Thread.CurrentPrincipal.Identity.Name == GlobalConstants.SERVER_CONFIG_USER)
                           OnDataReaded(this, new DataReadedEventArgs(
                                                new NetDataObject(Resources.T015 + "User: " + GlobalConstants.LOG_CONFIG_USER, tcpClient,false)));
                       else
                          OnDataReaded(this, new DataReadedEventArgs(
                                                new NetDataObject(Resources.T015 + "User: " + Thread.CurrentPrincipal.Identity.Name, tcpClient,false)));
                   return true;
               }
                    

           }
            #endregion
           #endregion
         }
           catch (Exception ex)
           {
               if (OnDataReaded != null)
                   OnDataReaded(this, new DataReadedEventArgs(
                                          new NetDataObject(Resources.T012 + Resources.T004 + ex.Message, tcpClient, true)));
           }
           return false;
        }
    }
}
