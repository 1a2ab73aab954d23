/*
 * End-to-end tests that drive a real server through TestServer, each over a new server and an
 * admin connection opened in the constructor, with sample files written under a Files folder.
 * NewAlbum creates a category and an album and returns the album id that the server assigned. The
 * Key helpers build the pair (album id, member id) or the trio with a third value, which the
 * member requests take. The tests cover custom properties, category access rights, album and
 * document lifecycles, plugin refusals, versions made by uploads and image edits, and voice
 * comments. Members are exchanged either through ArrayTools or through the serializers of
 * AlbumMembersCache, depending on the command.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Common.CBO;
using Common.Enums;
using MyRepositoryNetwork;
using Raltanex.MyRepositoryData;
using Raltanex.Utils.Exceptions;
using Utils;
using Xunit;

namespace MyRepository.Tests
{
    /// <summary>
    /// Custom properties, categories, albums and their documents, through the real server.
    /// </summary>
    public class RepositoryTests : IDisposable
    {
        /// <summary>
        /// The TestServer is created along with each test instance and disposed in Dispose.
        /// </summary>
        private readonly TestServer server = new TestServer();
        private readonly TcpNetClient admin;
        private readonly string files;

        public RepositoryTests()
        {
            // The admin connection opens first, and the Files folder for sample inputs sits inside
            // the server's folder.
            admin = server.ConnectAdmin();
            files = Path.Combine(server.Folder, "Files");
            Directory.CreateDirectory(files);
        }

        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>
        /// The category is inserted first, named "Category" when none is given. Its id comes from
        /// the server's reply, since ids are assigned on the server.
        /// </summary>
        private uint NewAlbum(string name, CategoryItem category = null)
        {
            category = (CategoryItem)TestServer.Call(admin, MptCommandsEnum.InsertCategoryItem, category ?? new CategoryItem("Category"));
            return ((AlbumItem)TestServer.Call(admin, MptCommandsEnum.InsertAlbum, new AlbumItem(name) { CategoryId = category.Id })).Id;
        }

        /// <summary>
        /// The pair (album id, member id) identifies a member. The trio adds a version, a size, a
        /// rotate type or a colour matrix, depending on the command.
        /// </summary>
        private static GenericDuoCBO<uint, uint> Key(AlbumMember member)
        {
            return new GenericDuoCBO<uint, uint>(member.AlbumId, member.Id);
        }

        private static GenericTrio<uint, uint, T> Key<T>(AlbumMember member, T third)
        {
            return new GenericTrio<uint, uint, T>(member.AlbumId, member.Id, third);
        }

        /// <summary>
        /// The size is read for one given version, so older versions can be checked after an edit.
        /// </summary>
        private Size? ImageSize(AlbumMember member, short version)
        {
            return ((FileDetailInfo)TestServer.Call(admin, MptCommandsEnum.GetFileDetailInfo, Key(member, version))).ImageSize;
        }

        [Fact]
        public void CustomPropertiesAreInsertedUpdatedAndRemoved()
        {
            CustomPropertyInfo property = (CustomPropertyInfo)TestServer.Call(admin, MptCommandsEnum.InsertCustomProperty,
                new CustomPropertyInfo() { Name = "Author", Type = TypeCode.String, RegExOptions = RegexOptions.IgnoreCase });
            // In a fresh repository the first custom property gets id 1.
            Assert.Equal(1, property.Id);

            property.Name = "Writer";
            TestServer.Call(admin, MptCommandsEnum.UpdateCustomProperty, property);
            List<CustomPropertyInfo> properties = (List<CustomPropertyInfo>)TestServer.Call(admin, MptCommandsEnum.GetCustomProperties, null);
            Assert.Equal("Writer", properties.Single().Name);

            TestServer.Call(admin, MptCommandsEnum.RemoveCustomProperty, property.Id);
            Assert.Empty((List<CustomPropertyInfo>)TestServer.Call(admin, MptCommandsEnum.GetCustomProperties, null));
            // Removing the same property a second time throws NoticeException.
            Assert.Throws<NoticeException>(() => TestServer.Call(admin, MptCommandsEnum.RemoveCustomProperty, property.Id));
        }

        [Fact]
        public void CategoryRightsDecideWhatAUserMayDo()
        {
            // The access list below gives user 1 full rights and user 2 read only, so it relies on
            // the admin being id 1 and bob being id 2.
            TestServer.Call(admin, MptCommandsEnum.InsertUser, new UserItem("bob") { PasswordAsHash = TestServer.Hash("") });
            TcpNetClient bob = server.Connect("bob", "");

            CategoryItem category = new CategoryItem("Private");
            category.UserAccessList.Add(new UserAccessRight() { UserId = 1, AllowRead = true, AllowInsert = true, AllowUpdate = true, AllowDelete = true });
            category.UserAccessList.Add(new UserAccessRight() { UserId = 2, AllowRead = true });
            uint albumId = NewAlbum("Album", category);
            // GetCategories returns an OrderedDictionary, read here by position.
            category = (CategoryItem)((OrderedDictionary)TestServer.Call(bob, MptCommandsEnum.GetCategories, null))[0];
            Assert.Equal("Private", category.Name);

            // With read-only rights bob can list the album's members, here none, but inserting an
            // album, updating the category or inserting a document is refused.
            Assert.Empty(TestServer.Members(TestServer.CallRaw(bob, MptCommandsEnum.GetAlbumMembers, ArrayTools.BinarySerializeObject(albumId))));
            Assert.Throws<NoticeException>(() => TestServer.Call(bob, MptCommandsEnum.InsertAlbum, new AlbumItem("Mine") { CategoryId = category.Id }));
            Assert.Throws<NoticeException>(() => TestServer.Call(bob, MptCommandsEnum.UpdateCategory, category));
            Assert.Throws<NoticeException>(() => TestServer.InsertDocument(bob, albumId, Samples.Text(files, "a.txt", "a"), "a.txt"));

            // Entry 1 in the access list is bob's. The admin grants him insert and renames the
            // category in one update, after which bob's document becomes member 1.
            category.UserAccessList[1].AllowInsert = true;
            category.Name = "Shared";
            Assert.Equal("Shared", ((CategoryItem)TestServer.Call(admin, MptCommandsEnum.UpdateCategory, category)).Name);
            Assert.Equal(1u, TestServer.InsertDocument(bob, albumId, Samples.Text(files, "b.txt", "b"), "b.txt").Id);

            // A category that still holds an album cannot be removed, but it can once the album is
            // gone.
            Assert.Throws<NoticeException>(() => TestServer.Call(admin, MptCommandsEnum.RemoveCategoryItem, category.Id));
            TestServer.Call(admin, MptCommandsEnum.RemoveAlbum, albumId);
            TestServer.Call(admin, MptCommandsEnum.RemoveCategoryItem, category.Id);
            Assert.Equal(0, ((OrderedDictionary)TestServer.Call(admin, MptCommandsEnum.GetCategories, null)).Count);
        }

        [Fact]
        public void AlbumsAreInsertedRenamedMovedAndRemoved()
        {
            uint albumId = NewAlbum("Holiday");
            CategoryItem other = (CategoryItem)TestServer.Call(admin, MptCommandsEnum.InsertCategoryItem, new CategoryItem("Other"));

            // The update carries only the id and the new name. The returned album's history then
            // lists create, update and move, in that order.
            AlbumItem renamed = (AlbumItem)TestServer.Call(admin, MptCommandsEnum.UpdateAlbum, new AlbumItem("Summer") { Id = albumId });
            Assert.Equal("Summer", renamed.Name);
            AlbumItem moved = (AlbumItem)TestServer.Call(admin, MptCommandsEnum.UpdateCategoryOfAlbum, new GenericDuoCBO<uint, uint>(albumId, other.Id));
            Assert.Equal(other.Id, moved.CategoryId);
            Assert.True(new[] { HistoryOperationTypeEnum.CreateAlbum, HistoryOperationTypeEnum.Update, HistoryOperationTypeEnum.MoveAlbumToCategory }
                .SequenceEqual(moved.History.Select(h => h.OperationType)));

            TestServer.InsertDocument(admin, albumId, Samples.Text(files, "a.txt", "a"), "a.txt");
            // Removing an album that holds a document also deletes its Album folder under
            // Repository. Asking for its members afterwards fails.
            TestServer.Call(admin, MptCommandsEnum.RemoveAlbum, albumId);
            Assert.Equal(0, ((OrderedDictionary)TestServer.Call(admin, MptCommandsEnum.GetAlbums, null)).Count);
            Assert.False(Directory.Exists(Path.Combine(server.Folder, "Repository", "Album" + albumId)));
            Assert.Throws<NoticeException>(() => TestServer.CallRaw(admin, MptCommandsEnum.GetAlbumMembers, ArrayTools.BinarySerializeObject(albumId)));
        }

        [Fact]
        public void DocumentIsInsertedWithThumbsListedFetchedUpdatedAndRemoved()
        {
            uint albumId = NewAlbum("Pictures");
            // The 300x200 image gets a 128x85 thumb: 200 * 128 / 300 = 85.3, kept as 85. The
            // middle thumb is expected to come back empty.
            string png = Samples.Png(files, "red.png", 300, 200);
            AlbumMember member = TestServer.InsertDocument(admin, albumId, png, "red.png");
            Assert.Equal(1, member.CurrentVersionNumber);
            // The inserting admin shows up in the history, while a new member with no history
            // contains no user.
            Assert.True(member.HistoryContainsUser(1));
            Assert.False(new AlbumMember("new.png", albumId).HistoryContainsUser(1));
            Assert.Equal((uint)new FileInfo(png).Length, member.FileSize);

            Assert.Equal(File.ReadAllBytes(png), server.GetFile(admin, MptCommandsEnum.GetAlbumMemberFile, Key(member, (short)1)));
            using (Image thumb = Image.FromStream(new MemoryStream(server.GetFile(admin, MptCommandsEnum.GetAlbumMemberThumb, Key(member)))))
                Assert.Equal(new Size(128, 85), thumb.Size);
            Assert.Empty(server.GetFile(admin, MptCommandsEnum.GetAlbumMemberMiddleThumb, Key(member)));
            Assert.Equal(new Size(300, 200), ImageSize(member, 1));

            OrderedDictionary members = TestServer.Members(TestServer.CallRaw(admin, MptCommandsEnum.GetAlbumMembers, ArrayTools.BinarySerializeObject(albumId)));
            Assert.Equal("red.png", ((AlbumMember)members[0]).Name);

            member.Comment = "red square";
            member.CustomProperties[1] = "painter";
            // This command takes the member in the AlbumMembersCache format, not through
            // ArrayTools, and replies in the same format.
            AlbumMember updated = AlbumMembersCache.BinaryDeserializeAlbumMember(
                TestServer.CallRaw(admin, MptCommandsEnum.UpdateAlbumMember, AlbumMembersCache.BinarySerializeAlbumMember(member)));
            Assert.Equal("red square", updated.Comment);
            Assert.Equal("painter", updated.CustomProperties[1]);

            AlbumMember second = TestServer.InsertDocument(admin, albumId, Samples.Text(files, "b.txt", "b"), "b.txt");
            second.Comment = "both";
            updated.Comment = "both";
            // UpdateAlbumMembers takes the members keyed by id, and the stored members come back
            // in that order.
            OrderedDictionary both = new OrderedDictionary() { { updated.Id, updated }, { second.Id, second } };
            OrderedDictionary stored = TestServer.Members(TestServer.CallRaw(admin, MptCommandsEnum.UpdateAlbumMembers, AlbumMembersCache.BinarySerializeAlbumMembers(both)));
            Assert.Equal(new[] { "both", "both" }, stored.Values.Cast<AlbumMember>().Select(m => m.Comment));

            // After member 1 is removed only the second document remains, and removing it again
            // throws.
            TestServer.Call(admin, MptCommandsEnum.RemoveAlbumMember, Key(member));
            members = TestServer.Members(TestServer.CallRaw(admin, MptCommandsEnum.GetAlbumMembers, ArrayTools.BinarySerializeObject(albumId)));
            Assert.Equal(new[] { second.Id }, members.Keys.Cast<uint>());
            Assert.Throws<NoticeException>(() => TestServer.Call(admin, MptCommandsEnum.RemoveAlbumMember, Key(member)));
        }

        [Fact]
        public void ServerPluginsCancelInsertUpdateAndRemove()
        {
            uint albumId = NewAlbum("Texts");
            // The test expects the server's plugins to refuse a text containing "forbidden" with a
            // message about a forbidden word, so no member is stored.
            NoticeException cancelled = Assert.Throws<NoticeException>(() =>
                TestServer.InsertDocument(admin, albumId, Samples.Text(files, "bad.txt", "A forbidden text"), "bad.txt"));
            Assert.Contains("forbidden word", cancelled.Message);

            AlbumMember kept = TestServer.InsertDocument(admin, albumId, Samples.Text(files, "keep.txt", "fine"), "keep.txt");
            // The plugins also refuse to remove this member, and refuse renaming it to "locked"
            // with a message carrying its insert date in the round-trip "o" format.
            Assert.Throws<NoticeException>(() => TestServer.Call(admin, MptCommandsEnum.RemoveAlbumMember, Key(kept)));
            kept.Name = "locked";
            string locked = Assert.Throws<NoticeException>(() => TestServer.CallRaw(admin, MptCommandsEnum.UpdateAlbumMember, AlbumMembersCache.BinarySerializeAlbumMember(kept))).Message;
            Assert.Contains(kept.DateOfInsertToSystem.ToString("o"), locked);

            OrderedDictionary members = TestServer.Members(TestServer.CallRaw(admin, MptCommandsEnum.GetAlbumMembers, ArrayTools.BinarySerializeObject(albumId)));
            Assert.Equal("keep.txt", ((AlbumMember)members.Cast<System.Collections.DictionaryEntry>().Single().Value).Name);
        }

        [Fact]
        public void VersionsComeFromUploadsAndImageEdits()
        {
            uint albumId = NewAlbum("Pictures");
            AlbumMember member = TestServer.InsertDocument(admin, albumId, Samples.Png(files, "red.png", 300, 200), "red.png");

            // Each edit adds a version. The resize makes version 2 at 150x100, and the 90-degree
            // rotation makes version 3, swapping it to 100x150.
            member = TestServer.CallMember(admin, MptCommandsEnum.ResizeImage, Key(member, new Size(150, 100)));
            Assert.Equal(2, member.CurrentVersionNumber);
            Assert.Equal(new Size(150, 100), ImageSize(member, 2));

            member = TestServer.CallMember(admin, MptCommandsEnum.RotateFlipImage, Key(member, RotateFlipType.Rotate90FlipNone));
            Assert.Equal(new Size(100, 150), ImageSize(member, 3));

            // A null matrix yields version 4 with equal red and blue at pixel (5,5). A three-value
            // matrix then yields version 5.
            member = TestServer.CallMember(admin, MptCommandsEnum.ColorEffectOverImage, Key<float[]>(member, null));
            using (Bitmap gray = new Bitmap(new MemoryStream(server.GetFile(admin, MptCommandsEnum.GetAlbumMemberFile, Key(member, (short)4)))))
                Assert.Equal(gray.GetPixel(5, 5).R, gray.GetPixel(5, 5).B);
            member = TestServer.CallMember(admin, MptCommandsEnum.ColorEffectOverImage, Key(member, new float[] { 0.1f, 1f, 0f }));
            Assert.Equal(5, member.CurrentVersionNumber);

            // The current version can go back to 1, but version 9 does not exist and is refused.
            member = TestServer.CallMember(admin, MptCommandsEnum.UpdateCurrentVersionOfAlbumMember, Key(member, (short)1));
            Assert.Equal(1, member.CurrentVersionNumber);
            Assert.Throws<NoticeException>(() => TestServer.CallMember(admin, MptCommandsEnum.UpdateCurrentVersionOfAlbumMember, Key(member, (short)9)));

            // A new upload is sent as the member, then the file, then one reply is read. It
            // becomes version 6, after the highest existing version and not after the current one,
            // and version 1 keeps its 300x200 size.
            admin.SendDataCommand(MptCommandsEnum.InsertVersion, AlbumMembersCache.BinarySerializeAlbumMember(member));
            admin.SendFile(Samples.Png(files, "blue.png", 40, 60), null);
            member = AlbumMembersCache.BinaryDeserializeAlbumMember(TestServer.CheckReply(admin.Receive()));
            Assert.Equal(6, member.CurrentVersionNumber);
            Assert.Equal(new Size(40, 60), ImageSize(member, 6));
            Assert.Equal(new Size(300, 200), ImageSize(member, 1));

            AlbumMember text = TestServer.InsertDocument(admin, albumId, Samples.Text(files, "a.txt", "a"), "a.txt");
            // Rotating a text document is refused with NoticeException.
            Assert.Throws<NoticeException>(() => TestServer.CallMember(admin, MptCommandsEnum.RotateFlipImage, Key(text, RotateFlipType.RotateNoneFlipX)));
        }

        [Fact]
        public void VoiceCommentsAreAppendedFetchedAndRemoved()
        {
            uint albumId = NewAlbum("Pictures");
            AlbumMember member = TestServer.InsertDocument(admin, albumId, Samples.Png(files, "red.png", 30, 20), "red.png");
            string voice = Samples.Text(files, "voice.wav", "RIFF voice");

            // Voice comments use the same three-step exchange: the key, then the file, then the
            // updated member in the reply.
            admin.SendDataCommand(MptCommandsEnum.AppendVoiceComment, ArrayTools.BinarySerializeObject(Key(member)));
            admin.SendFile(voice, null);
            Assert.True(AlbumMembersCache.BinaryDeserializeAlbumMember(TestServer.CheckReply(admin.Receive())).HasVoiceComment);
            Assert.Equal(File.ReadAllBytes(voice), server.GetFile(admin, MptCommandsEnum.GetVoiceCommentFile, Key(member)));

            // After removal the member no longer reports a voice comment, and fetching the comment
            // file returns no bytes.
            Assert.False(TestServer.CallMember(admin, MptCommandsEnum.RemoveVoiceComment, Key(member)).HasVoiceComment);
            Assert.Empty(server.GetFile(admin, MptCommandsEnum.GetVoiceCommentFile, Key(member)));
        }
    }
}
