/*
 * Runs searches against a live TestServer over one album of four uploaded documents: a Word
 * package, an OpenDocument text and two plain texts. The constructor builds the category, the
 * album and the documents through admin commands. xunit makes a new instance for each test, so
 * every test gets its own server and folder, and Dispose stops them. The helpers send a serialized
 * request, decode the member dictionary in the reply and return the names sorted. The tests then
 * compare those names with exact arrays.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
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
    /// Search by criteria, full-text search and the administration of the full-text index.
    /// </summary>
    public class SearchTests : IDisposable
    {
        /// <summary>
        /// Search results are capped at three, so a search that matches all four documents returns
        /// only three of them.
        /// </summary>
        private readonly TestServer server = new TestServer(3);
        private readonly TcpNetClient admin;
        private readonly uint albumId;

        public SearchTests()
        {
            admin = server.ConnectAdmin();
            string files = Path.Combine(server.Folder, "Files");
            Directory.CreateDirectory(files);
            // The category is inserted first because the album needs its id.
            CategoryItem category = (CategoryItem)TestServer.Call(admin, MptCommandsEnum.InsertCategoryItem, new CategoryItem("Texts"));
            albumId = ((AlbumItem)TestServer.Call(admin, MptCommandsEnum.InsertAlbum, new AlbumItem("Letters") { CategoryId = category.Id })).Id;
            // The diacritics in the second paragraph are there for the folding check in the
            // full-text test.
            TestServer.InsertDocument(admin, albumId, Samples.Docx(files, "Report.docx", "Alpha beta", "Žltý kôň"), "Report.docx");
            TestServer.InsertDocument(admin, albumId, Samples.Odt(files, "notes.odt", "Gamma", "beta"), "notes.odt");
            TestServer.InsertDocument(admin, albumId, Samples.Text(files, "todo.txt", "delta beta"), "todo.txt");
            // A fourth member whose text holds none of the searched keys. The album therefore has
            // four members, while full-text results for "beta" have three.
            TestServer.InsertDocument(admin, albumId, Samples.Text(files, "x.txt", "x"), "x.txt");
        }

        public void Dispose()
        {
            server.Dispose();
        }

        private string[] SearchFullText(TcpNetClient client, params string[] keys)
        {
            // Keys travel as a serialized List<string>. The default string order puts "notes.odt"
            // before "Report.docx", so the expected arrays are written in that order.
            return TestServer.Members(TestServer.CallRaw(client, MptCommandsEnum.SearchFullText, ArrayTools.BinarySerializeObject(keys.ToList())))
                .Values.Cast<AlbumMember>().Select(m => m.Name).OrderBy(n => n).ToArray();
        }

        private string[] Search(AlbumMemberSearcher searcher)
        {
            return TestServer.Members(TestServer.CallRaw(admin, MptCommandsEnum.Search, ArrayTools.BinarySerializeObject(searcher)))
                .Values.Cast<AlbumMember>().Select(m => m.Name).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void FullTextSearchFindsDocumentsHoldingEveryKey()
        {
            Assert.Equal(new[] { "notes.odt", "Report.docx", "todo.txt" }, SearchFullText(admin, "beta"));
            // Several keys combine with AND, and case is ignored: only notes.odt holds both "beta"
            // and "gamma".
            Assert.Equal(new[] { "notes.odt" }, SearchFullText(admin, "Beta", "gamma"));
            // "zlty" matches "Žltý" and "KÔŇ" matches "kôň", so the index folds both accents and
            // case.
            Assert.Equal(new[] { "Report.docx" }, SearchFullText(admin, "zlty", "KÔŇ"));
            Assert.Empty(SearchFullText(admin, "beta", "nothing"));
            Assert.Empty(SearchFullText(admin, "styleword"));
        }

        [Fact]
        public void SearchByCriteriaTakesAndOrAndTheUsersReadableCategoriesUpToTheLimit()
        {
            AlbumMemberSearcher searcher = new AlbumMemberSearcher();
            searcher.AddCriterium("Name", IntegratedPropertyEnum.Name, "REPORT", SearchOperatorEnum.StarstWith);
            // "REPORT" finds "Report.docx" before CaseSensitiveSearch is set, so the searcher's
            // default is case-insensitive.
            Assert.Equal(new[] { "Report.docx" }, Search(searcher));
            searcher.CaseSensitiveSearch = false;
            Assert.Equal(new[] { "Report.docx" }, Search(searcher));
            searcher.CaseSensitiveSearch = true;
            Assert.Empty(Search(searcher));

            searcher = new AlbumMemberSearcher() { doOR = true };
            searcher.AddCriterium("Name", IntegratedPropertyEnum.Name, ".odt", SearchOperatorEnum.EndsWith);
            searcher.AddCriterium("Name", IntegratedPropertyEnum.Name, "todo", SearchOperatorEnum.Contains);
            searcher.CaseSensitiveSearch = true;
            Assert.Equal(new[] { "notes.odt", "todo.txt" }, Search(searcher));

            searcher = new AlbumMemberSearcher();
            searcher.AddCriterium("Category", IntegratedPropertyEnum.Category, 1u, SearchOperatorEnum.Equal);
            searcher.CaseSensitiveSearch = true;
            // All four members are in category 1, but the cap of three cuts the result to three
            // names.
            Assert.Equal(3, Search(searcher).Length);

            TestServer.Call(admin, MptCommandsEnum.InsertUser, new UserItem("bob") { PasswordAsHash = TestServer.Hash("") });
            CategoryItem category = (CategoryItem)((OrderedDictionary)TestServer.Call(admin, MptCommandsEnum.GetCategories, null))[0];
            // The entry grants reading to user id 1, not to bob, so both of bob's searches below
            // come back empty.
            category.UserAccessList.Add(new UserAccessRight() { UserId = 1, AllowRead = true });
            TestServer.Call(admin, MptCommandsEnum.UpdateCategory, category);
            TcpNetClient bob = server.Connect("bob", "");
            Assert.Empty(TestServer.Members(TestServer.CallRaw(bob, MptCommandsEnum.Search, ArrayTools.BinarySerializeObject(searcher))));
            Assert.Empty(SearchFullText(bob, "beta"));
        }

        [Fact]
        public void FullTextKeysAreListedRemovedAndRebuilt()
        {
            List<GenericDuoCBO<string, byte>> keys = (List<GenericDuoCBO<string, byte>>)TestServer.Call(admin, MptCommandsEnum.GetFullTextKeys, null);
            // Each key comes paired with its document count as a byte; "beta" is in three
            // documents.
            Assert.Equal(3, keys.Single(k => k.FirstObject == "beta").SecondObject);

            TestServer.Call(admin, MptCommandsEnum.RemoveFullTextKeys, new List<string>() { "beta", "gamma" });
            keys = (List<GenericDuoCBO<string, byte>>)TestServer.Call(admin, MptCommandsEnum.GetFullTextKeys, null);
            Assert.DoesNotContain(keys, k => k.FirstObject == "beta" || k.FirstObject == "gamma");
            // Removing a key also takes away its search results until the index is rebuilt.
            Assert.Empty(SearchFullText(admin, "beta"));

            // RebuildIndexes replies several times: one reply per document giving how many are
            // left, then -1. The loop reads until it gets a negative value.
            admin.SendCommand(MptCommandsEnum.RebuildIndexes);
            List<int> left = new List<int>();
            do
                left.Add((int)TestServer.Reply(admin.Receive()));
            while (left.Last() >= 0);
            Assert.Equal(new[] { 3, 2, 1, 0, -1 }, left);
            Assert.Equal(new[] { "notes.odt", "Report.docx", "todo.txt" }, SearchFullText(admin, "beta"));

            TestServer.Call(admin, MptCommandsEnum.InsertUser, new UserItem("bob") { PasswordAsHash = TestServer.Hash("") });
            TcpNetClient bob = server.Connect("bob", "");
            // Removing full-text keys is refused to a user who is not an administrator.
            Assert.Throws<NoticeException>(() => TestServer.Call(bob, MptCommandsEnum.RemoveFullTextKeys, new List<string>() { "x" }));
        }

        [Fact]
        public void PeriodicSaveWritesTheContainerTheAlbumsAndTheIndex()
        {
            // SaveDatabase writes DataContainer.dat, the album member cache and the paged
            // full-text index into the Repository folder.
            server.Logic.SaveDatabase();
            string repository = Path.Combine(server.Folder, "Repository");
            Assert.Contains("Letters", System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(repository, "DataContainer.dat"))));
            Assert.Equal(4, new AlbumMembersCache(repository)[albumId].AlbumMembers.Count);
            PagedFile<Raltanex.MyRepositoryData.CBO.IndexElement> index = new PagedFile<Raltanex.MyRepositoryData.CBO.IndexElement>(Path.Combine(repository, "Indexes.dat"));
            // The "beta" page group lists one index element per document holding the word.
            Assert.Equal(3, index.ReadPage(index.PageGroups["beta"].StartPagePosition).Count);
            index.Close();
            Assert.Equal(new[] { "todo.txt" }, SearchFullText(admin, "delta"));
        }

        [Fact]
        public void DocumentsAndIndexSurviveARestart()
        {
            // The client is stopped before the server, so the stop does not cut off a live
            // session.
            admin.StopClient();
            server.Stop();
            server.Start();
            TcpNetClient client = server.ConnectAdmin();
            Assert.Equal(4, TestServer.Members(TestServer.CallRaw(client, MptCommandsEnum.GetAlbumMembers, ArrayTools.BinarySerializeObject(albumId))).Count);
            Assert.Equal(new[] { "notes.odt" }, SearchFullText(client, "gamma"));
            // The next member gets id 5 after the restart, so ids continue after the four stored
            // members rather than starting again.
            Assert.Equal(5u, TestServer.InsertDocument(client, albumId, Samples.Text(Path.Combine(server.Folder, "Files"), "y.txt", "y"), "y.txt").Id);
        }
    }
}
