/*
 * Starts a real ServerLogic inside the test process and gives tests static helpers that speak its
 * command protocol through TcpNetClient. Requests go out as BinarySerializeObject bytes, and every
 * reply passes CheckReply. CheckReply turns ServerPublicError into NoticeException and asserts
 * that anything else is a ServerResponse. Start can run again after Stop: it takes a new port and
 * a new ServerLogic over the same repository folder. Dispose stops the server, waits for the log
 * to settle and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Specialized;
using Common.CBO;
using Raltanex.MyRepositoryData;
using MyRepositoryNetwork;
using Raltanex.MyRepositoryServerLogic;
using Raltanex.Utils.Exceptions;
using Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyRepository.Tests
{
    /// <summary>
    /// A real ServerLogic on a free port of 127.0.0.1 over a new repository folder, with this test
    /// assembly as its only server plug-in DLL and the event log in files of the folder.
    /// </summary>
    public class TestServer : IDisposable
    {
        public string Folder { get; private set; }
        public int Port { get; private set; }
        public ServerLogic Logic { get; private set; }
        public EventLog Log { get; private set; }

        /// <summary>
        /// Handed to StartService as the cap on search results; SearchTests passes 3.
        /// </summary>
        private readonly int maxSearchResults;

        public TestServer(int maxSearchResults = 5000)
        {
            this.maxSearchResults = maxSearchResults;
            Folder = Path.Combine(Path.GetTempPath(), "MyRepositoryTest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Folder, "ServerPlugins"));
            // This test assembly, copied under a new name, is the only DLL the server finds in its
            // plug-in folder.
            File.Copy(typeof(TestServer).Assembly.Location, Path.Combine(Folder, "ServerPlugins", "TestPlugins.dll"));
            // Mono's local event log then writes under this folder. It is set before the source is
            // created, so the source and its entries land here too.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Folder, "EventLog"));
            if (!EventLog.SourceExists("MRServer 1.0"))
                EventLog.CreateEventSource("MRServer 1.0", "MyRepository");
            Log = new EventLog("MyRepository", ".", "MRServer 1.0");
            Start();
        }

        public void Start()
        {
            // Binding to port 0 lets the system choose a free port. The listener is stopped so the
            // server can bind that port itself.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Logic = new ServerLogic(Log);
            Logic.StartService(Path.Combine(Folder, "Repository"), Port, 100000, maxSearchResults, Path.Combine(Folder, "ServerPlugins"));
        }

        public static byte[] Hash(string password)
        {
            // SHA-1 of the UTF-16LE bytes of the password; an empty password still gives a 20-byte
            // hash.
            return SHA1.Create().ComputeHash(Encoding.Unicode.GetBytes(password));
        }

        public TcpNetClient Connect(string name, string password)
        {
            TcpNetClient client = new TcpNetClient(IPAddress.Loopback, Port);
            client.Connect(new UserItem(name) { PasswordAsHash = Hash(password) }, 10000);
            return client;
        }

        public TcpNetClient ConnectAdmin()
        {
            return Connect("admin", "");
        }

        /// <summary>
        /// Sends a command with its object and returns the reply's object; a refusal throws
        /// NoticeException with the server's message.
        /// </summary>
        public static object Call(TcpNetClient client, MptCommandsEnum command, object request)
        {
            // A null request sends the command with no data bytes.
            client.SendDataCommand(command, request == null ? null : ArrayTools.BinarySerializeObject(request));
            return Reply(client.Receive());
        }

        public static object Reply(NetDataObject reply)
        {
            byte[] data = CheckReply(reply);
            return data == null ? null : ArrayTools.BinaryDeserializeObject(data);
        }

        /// <summary>
        /// The reply's bytes; a refusal throws NoticeException with the server's message.
        /// </summary>
        public static byte[] CheckReply(NetDataObject reply)
        {
            if (reply.Command == MptCommandsEnum.ServerPublicError)
                throw new NoticeException((string)ArrayTools.BinaryDeserializeObject(reply.ByteData));
            Assert.Equal(MptCommandsEnum.ServerResponse, reply.Command);
            return reply.ByteData;
        }

        public static byte[] CallRaw(TcpNetClient client, MptCommandsEnum command, byte[] request)
        {
            client.SendDataCommand(command, request);
            return CheckReply(client.Receive());
        }

        public static AlbumMember CallMember(TcpNetClient client, MptCommandsEnum command, object request)
        {
            return AlbumMembersCache.BinaryDeserializeAlbumMember(CallRaw(client, command, ArrayTools.BinarySerializeObject(request)));
        }

        /// <summary>
        /// The member record goes first and the file's bytes follow on the same connection. The
        /// reply is the stored member with the id the server assigned.
        /// </summary>
        public static AlbumMember InsertDocument(TcpNetClient client, uint albumId, string fileName, string name)
        {
            client.SendDataCommand(MptCommandsEnum.InsertAlbumMember, AlbumMembersCache.BinarySerializeAlbumMember(new AlbumMember(name, albumId)));
            client.SendFile(fileName, null);
            return AlbumMembersCache.BinaryDeserializeAlbumMember(CheckReply(client.Receive()));
        }

        public static OrderedDictionary Members(byte[] data)
        {
            return AlbumMembersCache.BinaryDeserializeAlbumMembers(data);
        }

        /// <summary>
        /// Asks for a file and returns its bytes; none when the server has no such file.
        /// </summary>
        public byte[] GetFile(TcpNetClient client, MptCommandsEnum command, object request)
        {
            client.SendDataCommand(command, ArrayTools.BinarySerializeObject(request));
            string fileName = Path.Combine(Folder, Guid.NewGuid().ToString("N"));
            // The received file is written to a new name inside Folder, so it is deleted along
            // with the folder.
            return client.ReceiveFile(null, fileName) == 0 ? new byte[0] : File.ReadAllBytes(fileName);
        }

        public void Stop()
        {
            // The IsStarted check lets Dispose call Stop after a test has already stopped the
            // server.
            if (Logic.IsStarted)
                Logic.StopService();
        }

        public void Dispose()
        {
            Stop();
            // The stopped server's client threads log their own end; the folder goes once they have.
            int count = -1;
            // Polls until the entry count stays the same across a 200 ms sleep, for at most 25
            // rounds, about five seconds. Count starts at -1, so the first round never ends the
            // loop.
            for (int i = 0; i < 25 && count != Log.Entries.Count; i++)
            {
                count = Log.Entries.Count;
                System.Threading.Thread.Sleep(200);
            }
            // A failure to delete the folder is ignored so that it does not fail the test.
            try { Directory.Delete(Folder, true); } catch { }
        }
    }
}
