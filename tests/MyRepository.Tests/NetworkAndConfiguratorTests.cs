/*
 * Tests the network library over loopback, the server settings file, the configurator form and
 * ExtendedList. Every test instance gets its own temporary folder. Frame, WriteInTwoParts and
 * ReadFrame hand-build the wire format: one command byte, a four-byte length in BitConverter's
 * byte order, then the payload. The first network test uses them as a raw client against a real
 * TcpNetServer, and the second as a fake server against a real TcpNetClient. Both check that a
 * length sector split across two TCP reads is reassembled. The configurator test calls a private
 * timer handler through reflection and reads private controls with the Field helper.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Common;
using Common.CBO;
using Common.Interfaces;
using MyRepositoryNetwork;
using Raltanex.Utils;
using Raltanex.Utils.Exceptions;
using Xunit;

namespace MyRepository.Tests
{
    /// <summary>
    /// The network library's framing and file transfer, and the configurator's own rules: the
    /// settings it saves and the list that filters and sorts its grids.
    /// </summary>
    public class NetworkAndConfiguratorTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "MyRepositoryNet" + Guid.NewGuid().ToString("N"));

        public NetworkAndConfiguratorTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Progress records how a transfer drives it: Steps counts PerformStep calls and Max counts
        /// SetMax calls. Maximum starts at -1 so that a call to Init can be told apart.
        /// </summary>
        private class Progress : IProgressable
        {
            public int Steps, Maximum = -1, Max;
            public bool Cancel { get; set; }
            public string Title { set { } }
            public string ProgressInfo { set { } }
            public void Init(int maximum, string progressInfo) { Maximum = maximum; }
            public void SetMax() { Max++; }
            public void PerformStep() { Steps++; }
            public void StopAndClose() { }
        }

        [Fact]
        public void FilesTravelBothWaysWithProgress()
        {
            // Port 0 makes the system pick a free port. The listener is stopped at once so the
            // server under test can bind that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            // The 7 here and the 42 passed to StartServer come back to the client as the welcome
            // pair checked below.
            TcpNetServer server = new TcpNetServer(port, 7);
            string received = Path.Combine(folder, "received.bin");
            // The handler runs once for each frame the server reads. Connect sets the thread
            // principal from the serialized UserItem. InsertAlbumMember reads the following file
            // and sends it straight back under the same command. GetUsers throws a
            // NoticeException, which the client receives as an error reply.
            server.OnDataReaded += (sender, e) =>
            {
                NetDataObject data = e.NetDataObject;
                if (data.Command == MptCommandsEnum.Connect)
                    Thread.CurrentPrincipal = (UserItem)Utils.ArrayTools.BinaryDeserializeObject(data.ByteData);
                else if (data.Command == MptCommandsEnum.InsertAlbumMember)
                {
                    server.ReadAndSaveFile(data.CurrentClient, received);
                    server.SendFile(data.Command, data.CurrentClient, received);
                }
                else if (data.Command == MptCommandsEnum.GetUsers)
                    throw new NoticeException("refused");
            };
            server.StartServer(42);
            // The finally block stops the server even when an assertion fails, so the port is
            // released.
            try
            {
                TcpNetClient client = new TcpNetClient(IPAddress.Loopback, port);
                Utils.GenericDuoCBO<uint, byte> welcome = client.Connect(new UserItem("u"), 10000);
                Assert.Equal(42u, welcome.FirstObject);
                Assert.Equal(7, welcome.SecondObject);

                // The 300000 bytes follow the pattern i * 7, truncated to a byte, so a dropped or
                // reordered chunk would change the content compared below.
                byte[] content = Enumerable.Range(0, 300000).Select(i => (byte)(i * 7)).ToArray();
                string sent = Path.Combine(folder, "sent.bin");
                File.WriteAllBytes(sent, content);
                Progress sending = new Progress(), receiving = new Progress();
                client.SendCommand(MptCommandsEnum.InsertAlbumMember);
                client.SendFile(sent, sending);
                string back = Path.Combine(folder, "back.bin");
                // ReceiveFile returns the number of bytes written, here the full 300000.
                Assert.Equal((uint)content.Length, client.ReceiveFile(receiving, back));

                Assert.Equal(content, File.ReadAllBytes(received));
                Assert.Equal(content, File.ReadAllBytes(back));
                // Both sides are expected to call PerformStep at least once and SetMax exactly
                // once per transfer.
                Assert.True(sending.Steps > 0 && sending.Max == 1);
                Assert.True(receiving.Steps > 0 && receiving.Max == 1);

                // The same refusal arrives two ways. Receive returns it as a frame with command
                // ServerPublicError, while ReceiveFile throws a NoticeException that carries the
                // server's message.
                client.SendCommand(MptCommandsEnum.GetUsers);
                Assert.Equal(MptCommandsEnum.ServerPublicError, client.Receive().Command);
                client.SendCommand(MptCommandsEnum.GetUsers);
                Assert.Equal("refused", Assert.Throws<NoticeException>(() => client.ReceiveFile(null, back)).Message);
                // Once the client is stopped it reports itself disconnected, and any further send
                // throws NetClientException.
                client.StopClient();
                Assert.False(client.Connected);
                Assert.Throws<NetClientException>(() => client.SendCommand(MptCommandsEnum.GetUsers));

                // A client whose length sectors arrive in two parts logs in and sends its file.
                using (TcpClient raw = new TcpClient(IPAddress.Loopback.ToString(), port) { ReceiveTimeout = 10000 })
                {
                    // The raw client logs in with a serialized UserItem, exactly as Connect does,
                    // so the server's Connect branch runs the same way.
                    WriteInTwoParts(raw.GetStream(), Frame(MptCommandsEnum.Connect, Utils.ArrayTools.BinarySerializeObject(new UserItem("u"))));
                    Assert.Equal(MptCommandsEnum.AutenticationSuccess, (MptCommandsEnum)ReadFrame(raw.GetStream(), out byte[] data));
                    WriteInTwoParts(raw.GetStream(), Frame(MptCommandsEnum.InsertAlbumMember, new byte[0]));
                    // The file follows the command as its own SendFile frame. The server echoes it
                    // back under the InsertAlbumMember command.
                    WriteInTwoParts(raw.GetStream(), Frame(MptCommandsEnum.SendFile, content));
                    Assert.Equal(MptCommandsEnum.InsertAlbumMember, (MptCommandsEnum)ReadFrame(raw.GetStream(), out data));
                    Assert.Equal(content, data);
                }
            }
            finally
            {
                server.StopServer();
            }
        }

        /// <summary>
        /// Layout: byte 0 is the command, bytes 1-4 the payload length, and the payload starts at
        /// 5. An empty payload gives a 5-byte frame with a length of 0.
        /// </summary>
        private static byte[] Frame(MptCommandsEnum command, byte[] data)
        {
            byte[] frame = new byte[5 + data.Length];
            frame[0] = (byte)command;
            BitConverter.GetBytes((uint)data.Length).CopyTo(frame, 1);
            data.CopyTo(frame, 5);
            return frame;
        }

        /// <summary>
        /// Cuts the frame inside its length sector, as TCP may deliver it.
        /// </summary>
        private static void WriteInTwoParts(NetworkStream stream, byte[] frame)
        {
            // The first three bytes are the command byte and half of the length. The flush and the
            // 200 ms pause make the two writes likely to arrive as separate reads, so the receiver
            // has to join the length across them.
            stream.Write(frame, 0, 3);
            stream.Flush();
            Thread.Sleep(200);
            stream.Write(frame, 3, frame.Length - 3);
        }

        /// <summary>
        /// The BinaryReader is not disposed, because disposing it would close the network stream
        /// that the next frame still needs.
        /// </summary>
        private static int ReadFrame(NetworkStream stream, out byte[] data)
        {
            BinaryReader reader = new BinaryReader(stream);
            int command = reader.ReadByte();
            data = reader.ReadBytes((int)reader.ReadUInt32());
            return command;
        }

        [Fact]
        public void ClientReadsSplitLengthSectorsAndFailsOnACutReply()
        {
            // This listener plays the server, so the real TcpNetClient can be fed replies that no
            // real server sends.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // A server that welcomes each client in two parts, then answers its command with 10 of
            // the 100 bytes it announces and closes.
            Task.Run(() =>
            {
                // It serves two connections, one for each asFile case below.
                for (int i = 0; i < 2; i++)
                    using (TcpClient accepted = listener.AcceptTcpClient())
                    {
                        accepted.ReceiveTimeout = 10000;
                        byte[] data;
                        ReadFrame(accepted.GetStream(), out data);
                        WriteInTwoParts(accepted.GetStream(), Frame(MptCommandsEnum.AutenticationSuccess,
                            Utils.ArrayTools.BinarySerializeObject(new Utils.GenericDuoCBO<uint, byte>(42, 7))));
                        ReadFrame(accepted.GetStream(), out data);
                        // Only 15 bytes of the 105-byte frame are written: the 5-byte header
                        // announcing 100 bytes, then 10 of them. Leaving the using block then
                        // closes the connection with 90 bytes still owed.
                        accepted.GetStream().Write(Frame(MptCommandsEnum.ServerResponse, new byte[100]), 0, 15);
                    }
            });
            try
            {
                // Both Receive and ReceiveFile must turn the cut reply into an error instead of
                // waiting forever.
                foreach (bool asFile in new[] { false, true })
                {
                    TcpNetClient client = new TcpNetClient(IPAddress.Loopback, port);
                    Assert.Equal(42u, client.Connect(new UserItem("u"), 10000).FirstObject);
                    client.SendCommand(MptCommandsEnum.GetUsers);
                    Task read = Task.Run(() =>
                    {
                        if (asFile)
                            client.ReceiveFile(null, Path.Combine(folder, "cut.bin"));
                        else
                            client.Receive();
                    });
                    // WaitAny returns 0 when the read ends within 10 s and -1 on a timeout, so a
                    // hang fails here and not at the end of the test run.
                    Assert.True(Task.WaitAny(new[] { read }, 10000) == 0, "the read hangs");
                    // A faulted Task wraps its error in an AggregateException, so the exception
                    // thrown by the read is its InnerException.
                    Assert.IsType<NetClientException>(read.Exception.InnerException);
                }
            }
            finally
            {
                listener.Stop();
            }

            // The two endpoints differ only in port, 0x1000 against 0x2000, and must still give
            // different session ids.
            Assert.NotEqual(MptPotocol.GenerateMptSessionId(new IPEndPoint(IPAddress.Loopback, 0x1000)),
                MptPotocol.GenerateMptSessionId(new IPEndPoint(IPAddress.Loopback, 0x2000)));
        }

        [Fact]
        public void ServerAndConfiguratorShipTheirFilesBesideThem()
        {
            // The server's start reads every key of its settings file; the About page opens the
            // help page and the licence.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // The settings file, the documentation and the licence must be copied to the test
            // output folder, next to the binaries.
            string settingsFile = Path.Combine(bin, "MyRepositoryServer.config");
            Assert.True(File.Exists(settingsFile));
            ServerSettings shipped = new ServerSettings(settingsFile);
            Assert.True(shipped.TCPPort > 0 && shipped.ItemsInMemoryLimit > 0 && shipped.MaxSearchResults > 0);
            Assert.True(File.Exists(Path.Combine(bin, "Documentation", "Documentation.html")));
            Assert.True(File.Exists(Path.Combine(bin, "Licence.txt")));
        }

        [Fact]
        public void ServerSettingsAreCreatedWithDefaultsAndSaved()
        {
            string fileName = Path.Combine(folder, "MyRepositoryServer.config");
            // The file does not exist yet, so the loaded values are the defaults checked below.
            ServerSettings settings = new ServerSettings(fileName);
            Assert.Equal(10600, settings.TCPPort);
            Assert.Equal(5000, settings.MaxSearchResults);
            Assert.Equal(100000, settings.ItemsInMemoryLimit);

            settings.TCPPort = 10601;
            settings.RepositoryPath = folder;
            settings.MaxSearchResults = 20000;
            // Save writes the changed values, and a fresh instance on the same file reads them
            // back.
            settings.Save();

            ServerSettings saved = new ServerSettings(fileName);
            Assert.Equal(10601, saved.TCPPort);
            Assert.Equal(folder, saved.RepositoryPath);
            Assert.Equal(20000, saved.MaxSearchResults);
        }

        [Fact]
        public void ConfiguratorOffersNoUsersOrIndexesWhileTheServerIsStopped()
        {
            // The settings point at a file in the empty temp folder, so no server is running.
            // Calling the private timer handler once runs the status check without waiting for the
            // timer.
            using (MyRepositoryServerConfig.MainForm form = new MyRepositoryServerConfig.MainForm(new ServerSettings(Path.Combine(folder, "MyRepositoryServer.config"))))
            {
                typeof(MyRepositoryServerConfig.MainForm).GetMethod("timerCheckSercerStatus_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.False(((System.Windows.Forms.Control)Field(form, "gbUsers")).Enabled);
                Assert.False(((System.Windows.Forms.ToolStrip)Field(form, "toolStripIndexes")).Enabled);
            }
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelt field name fails here with a
        /// NullReferenceException.
        /// </summary>
        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public class Entry
        {
            public EventLogEntryType EntryType { get; set; }
            public string Message { get; set; }
            public int Index { get; set; }
        }

        [Fact]
        public void ExtendedListFiltersByAnyTermAndSorts()
        {
            ExtendedList<Entry> list = new ExtendedList<Entry>(new[]
            {
                new Entry() { EntryType = EventLogEntryType.Information, Message = "Server started", Index = 1 },
                new Entry() { EntryType = EventLogEntryType.Warning, Message = "Client lost", Index = 2 },
                new Entry() { EntryType = EventLogEntryType.Error, Message = "Save failed", Index = 3 }
            });

            // Terms joined by '&' are ORed, so entries 1 and 3 both pass. The '%' term matches
            // "Server started" although "START" differs in case and is not at the start of the
            // message.
            list.Filter = "EntryType = Information&EntryType = Error";
            Assert.Equal(new[] { 1, 3 }, list.Select(e => e.Index));
            list.Filter = "Message%START";
            Assert.Equal(new[] { 1 }, list.Select(e => e.Index));
            // RemoveFilter brings back all three entries.
            list.RemoveFilter();
            Assert.Equal(3, list.Count);

            ((IBindingList)list).ApplySort(TypeDescriptor.GetProperties(typeof(Entry))["Index"], ListSortDirection.Descending);
            // Sorting goes through the explicit IBindingList interface. The filter applied after
            // it keeps the descending order, giving 3 before 2.
            Assert.Equal(new[] { 3, 2, 1 }, list.Select(e => e.Index));
            list.Filter = "EntryType = Warning&EntryType = Error";
            Assert.Equal(new[] { 3, 2 }, list.Select(e => e.Index));
        }
    }
}
