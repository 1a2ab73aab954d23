/*
 * Checks behaviour of the whole server over a new TestServer for each test. It covers keeping data
 * across Stop and Start, log-in of stored users and of the configurator account, the rights over
 * user administration, and the server's message, plug-in list and activity history. Several checks
 * read the event log, which TestServer keeps in files inside its folder. One check skips
 * TcpNetClient and writes raw frames to a socket, to see how the server answers a client that
 * never logged in.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Common;
using Common.CBO;
using MyRepositoryNetwork;
using Raltanex.MyRepositoryData.CBO;
using Raltanex.Utils.Exceptions;
using Utils;
using Xunit;

namespace MyRepository.Tests
{
    /// <summary>
    /// The server's start, save and stop, log-in, users, and its messages about itself.
    /// </summary>
    public class ServerCoreTests : IDisposable
    {
        private readonly TestServer server = new TestServer();

        public void Dispose()
        {
            server.Dispose();
        }

        private static string[] EventMessages(TestServer server)
        {
            // Returns every message written to the log of this server's folder, including messages
            // from before a restart.
            return server.Log.Entries.Cast<System.Diagnostics.EventLogEntry>().Select(e => e.Message).ToArray();
        }

        [Fact]
        public void StopSavesTheRepositoryAndItStartsAgainWithTheSameData()
        {
            TcpNetClient admin = server.ConnectAdmin();
            TestServer.Call(admin, MptCommandsEnum.InsertUser, new UserItem("eve") { PasswordAsHash = TestServer.Hash("pw") });
            admin.StopClient();
            server.Stop();

            // Stop alone writes the data container file; the test calls no explicit save.
            Assert.True(File.Exists(Path.Combine(server.Folder, "Repository", GlobalConstants.DATA_FILE_SERVERDATACONTAINER)));
            Assert.Contains(EventMessages(server), m => m.StartsWith("Initialized new blank repository"));

            server.Start();
            // Eve can log in after the restart only because the user list was saved by Stop.
            TcpNetClient eve = server.Connect("eve", "pw");
            OrderedDictionary users = (OrderedDictionary)TestServer.Call(eve, MptCommandsEnum.GetUsers, null);
            // Users come back in insertion order, the built-in admin first.
            Assert.Equal(new[] { "admin", "eve" }, users.Values.Cast<UserItem>().Select(u => u.Identity.Name));
            Assert.Contains(EventMessages(server), m => m.Contains("User: eve"));
        }

        [Fact]
        public void LogInTakesStoredUsersAndTheConfiguratorAndRefusesAWrongPassword()
        {
            Assert.True(server.ConnectAdmin().Connected);

            TcpNetClient configurator = new TcpNetClient(System.Net.IPAddress.Loopback, server.Port);
            UserItem configuratorUser = new UserItem(GlobalConstants.SERVER_CONFIG_USER) { PasswordAsHash = TestServer.Hash("") };
            // The configurator account logs in with an empty password. The pair it receives
            // carries the repository identity, which is compared with the server singleton running
            // in this same process.
            Assert.Equal(ServerDataContainerIdentity(), configurator.Connect(configuratorUser, 10000).FirstObject);

            // A wrong password and an unknown name are refused with the same exception type.
            Assert.Throws<AuthenticationException>(() => server.Connect("admin", "wrong"));
            Assert.Throws<AuthenticationException>(() => server.Connect("nobody", ""));

            // Commands before Connect are refused, also on a pool thread that served a logged-in
            // client before.
            for (int i = 0; i < 10; i++)
            {
                // A logged-in session is opened and closed first, so a pool thread that served it
                // may serve the raw connection. The pause gives the server time to end that
                // session.
                server.ConnectAdmin().StopClient();
                System.Threading.Thread.Sleep(100);
                Assert.Equal(MptCommandsEnum.AutenticationRequest, ReplyToCommandsWithoutConnect(server.Port));
            }
        }

        /// <summary>
        /// Sends a frame of the command byte and four zero bytes, twice, then reads the first byte
        /// of the answer as the reply command. The 10-second ReadTimeout makes a silent server fail
        /// the test instead of hanging it.
        /// </summary>
        private static MptCommandsEnum ReplyToCommandsWithoutConnect(int port)
        {
            using (System.Net.Sockets.TcpClient raw = new System.Net.Sockets.TcpClient())
            {
                raw.Connect(System.Net.IPAddress.Loopback, port);
                byte[] frame = { (byte)MptCommandsEnum.GetServerMessage, 0, 0, 0, 0 };
                raw.GetStream().Write(frame, 0, frame.Length);
                raw.GetStream().Write(frame, 0, frame.Length);
                raw.GetStream().ReadTimeout = 10000;
                return (MptCommandsEnum)raw.GetStream().ReadByte();
            }
        }

        private static uint ServerDataContainerIdentity()
        {
            return Raltanex.MyRepositoryServerLogic.ServerDataContainer.Instance.RepositoryIdentity;
        }

        [Fact]
        public void UsersAreInsertedUpdatedAndRemoved()
        {
            TcpNetClient admin = server.ConnectAdmin();
            UserItem bob = (UserItem)TestServer.Call(admin, MptCommandsEnum.InsertUser, new UserItem("bob") { PasswordAsHash = TestServer.Hash("1") });
            // Admin holds id 1, so the first inserted user gets id 2.
            Assert.Equal(2, bob.Id);
            // A second user named "bob" is refused. The refusal message is kept for the log check
            // at the end of the test.
            string refusal = Assert.Throws<NoticeException>(() => TestServer.Call(admin, MptCommandsEnum.InsertUser, new UserItem("bob") { PasswordAsHash = TestServer.Hash("1") })).Message;

            TcpNetClient bobClient = server.Connect("bob", "1");
            bob.Comment = "own";
            bob.IsAdministrator = true;
            bob.PasswordAsHash = TestServer.Hash("2");
            UserItem own = (UserItem)TestServer.Call(bobClient, MptCommandsEnum.UpdateUser, bob);
            Assert.Equal("own", own.Comment);
            // A user may change their own comment and password, but the IsAdministrator flag they
            // send is not applied.
            Assert.False(own.IsAdministrator);

            UserItem other = new UserItem("admin") { Id = 1 };
            // A non-administrator can't update another user, insert a user or remove one.
            Assert.Throws<NoticeException>(() => TestServer.Call(bobClient, MptCommandsEnum.UpdateUser, other));
            Assert.Throws<NoticeException>(() => TestServer.Call(bobClient, MptCommandsEnum.InsertUser, new UserItem("carl")));
            Assert.Throws<NoticeException>(() => TestServer.Call(bobClient, MptCommandsEnum.RemoveUser, (ushort)1));

            bob.Comment = "by admin";
            bob.PasswordAsHash = TestServer.Hash("3");
            // The pair carries the user and the administrator flag; this call applies both the
            // flag and the new password.
            UserItem updated = (UserItem)TestServer.Call(admin, MptCommandsEnum.UpdateUserAsAdministrator, new GenericDuoCBO<UserItem, bool>(bob, true));
            Assert.True(updated.IsAdministrator);
            Assert.Equal("by admin", updated.Comment);
            Assert.Throws<AuthenticationException>(() => server.Connect("bob", "2"));
            Assert.True(server.Connect("bob", "3").Connected);

            TestServer.Call(admin, MptCommandsEnum.RemoveUser, (ushort)2);
            // The removed user's open connection fails on its next command; ThrowsAny accepts
            // whatever exception type that failure takes.
            Assert.ThrowsAny<Exception>(() => TestServer.Call(bobClient, MptCommandsEnum.GetUsers, null));
            Assert.Throws<AuthenticationException>(() => server.Connect("bob", "3"));
            // Removing an id that is already gone is refused.
            Assert.Throws<NoticeException>(() => TestServer.Call(admin, MptCommandsEnum.RemoveUser, (ushort)2));
            // A refusal is logged with its message on the entry's first line.
            Assert.Contains(EventMessages(server), m => m.StartsWith(refusal));
        }

        [Fact]
        public void ServerTellsItsMessagePluginsAndActivity()
        {
            TcpNetClient admin = server.ConnectAdmin();
            List<string> message = (List<string>)TestServer.Call(admin, MptCommandsEnum.GetServerMessage, null);
            Assert.Contains(message, line => line.Contains(ServerDataContainerIdentity().ToString()));

            List<GenericDuoCBO<string, string>> plugins = (List<GenericDuoCBO<string, string>>)TestServer.Call(admin, MptCommandsEnum.GetPlugins, null);
            // The only plug-in is the one from this test assembly, which TestServer copies into
            // ServerPlugins.
            Assert.Equal(typeof(CancellingPlugin).FullName, plugins.Single().FirstObject);

            TestServer.Call(admin, MptCommandsEnum.InsertCategoryItem, new CategoryItem("Photos"));
            List<GlobalHistory> activity = (List<GlobalHistory>)TestServer.Call(admin, MptCommandsEnum.GetServerActivity, null);
            // The newest history entry is the category created just before.
            Assert.Equal("Photos", activity.Last().Target);
            Assert.Equal(Common.Enums.HistoryOperationTypeEnum.CreateCategory, activity.Last().Action);
        }
    }
}
