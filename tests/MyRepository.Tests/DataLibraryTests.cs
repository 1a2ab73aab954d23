/*
 * Tests for the data library, each run against its own temporary folder, which the constructor
 * creates and Dispose deletes. xUnit builds a new class instance for every test, so no test sees
 * another's files. The first two tests drive AlbumMembersCache through insertion, eviction to
 * disk, reload and removal, and check its per-album member limit. The paged-file test writes three
 * page groups, disables one, reopens the file and checks that the chains come back in order and
 * can still grow. The searcher tests run criteria, given to the Matches helper as flat triples,
 * against one fixed member built by SearchedMember.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.CBO;
using Common.Enums;
using Raltanex.MyRepositoryData;
using Raltanex.MyRepositoryData.CBO;
using Raltanex.Utils.Exceptions;
using Xunit;

namespace MyRepository.Tests
{
    /// <summary>
    /// The data library on its own: the album members cache, the paged index file and the searcher.
    /// </summary>
    public class DataLibraryTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format (32 hex digits, no hyphens) makes the folder name unique for each
        /// test instance, so repeated or parallel runs never share cache or index files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "MyRepositoryData" + Guid.NewGuid().ToString("N"));

        public DataLibraryTests()
        {
            // CreateDirectory also creates any missing parent, so this one call builds both the
            // test folder and its DATA subfolder.
            Directory.CreateDirectory(Path.Combine(folder, "DATA"));
        }

        public void Dispose()
        {
            // The recursive delete removes whatever cache and index files the test left behind,
            // including files of albums that were evicted but never removed.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The constructor takes only the name and the album id, so the member id is set through
        /// the initializer.
        /// </summary>
        private static AlbumMember Member(uint id, uint albumId, string name)
        {
            return new AlbumMember(name, albumId) { Id = id };
        }

        [Fact]
        public void CacheSavesLoadsAndEvictsAlbumsPastItsLimit()
        {
            // With a limit of two, the two inserts below fill the buffer exactly, and the third
            // insert has to push an album out of memory.
            AlbumMembersCache cache = new AlbumMembersCache(folder) { ItemsInMemoryLimit = 2 };
            cache.InsertAlbumGroup(1);
            cache.InsertAlbumGroup(2);
            cache.InsertAlbumMember(Member(10, 1, "a"));
            cache.InsertAlbumMember(Member(11, 1, "b"));
            Assert.True(cache.IsBufferFull);

            // The test expects album 1 to be written to its cache file and dropped from memory.
            // Its indexer still returns it from disk with ids 10 and 11 in insertion order.
            cache.InsertAlbumMember(Member(20, 2, "c"));
            Assert.False(cache.IsInCache(1));
            Assert.True(File.Exists(cache.GetCacheFileName(1)));
            // Keys is a non-generic collection here, so it is cast to uint before the comparison.
            Assert.Equal(new uint[] { 10, 11 }, cache[1].AlbumMembers.Keys.Cast<uint>());

            // SaveToDisk writes the album still in memory, so a second cache on the same folder
            // finds album 2 as well as the evicted album 1.
            cache.SaveToDisk();
            AlbumMembersCache reloaded = new AlbumMembersCache(folder);
            // The key is cast to uint because the boxed keys are compared with Equals. A boxed int
            // 20 would not equal the stored uint 20.
            Assert.Equal("c", ((AlbumMember)reloaded[2].AlbumMembers[(uint)20]).Name);
            // Album 3 was never created, so it has no cache file, and the indexer fails with
            // FileNotFoundException instead of returning null.
            Assert.Throws<FileNotFoundException>(() => reloaded[3]);

            // A new instance with the same id and album is passed, not the stored object.
            reloaded.RemoveAlbumMember(Member(20, 2, "c"));
            Assert.Equal(0, reloaded[2].AlbumMembers.Count);
            // Removing the group also deletes its cache file from disk.
            reloaded.RemoveAlbumGroup(2);
            Assert.False(File.Exists(reloaded.GetCacheFileName(2)));
        }

        [Fact]
        public void AlbumHoldsAtMostFiveThousandMembers()
        {
            AlbumMembersCache cache = new AlbumMembersCache(folder);
            cache.InsertAlbumGroup(1);
            // The album is filled to exactly 5000 members. Only the 5001st insert throws
            // NoticeException, so the limit counts members per album.
            for (uint i = 1; i <= 5000; i++)
                cache.InsertAlbumMember(Member(i, 1, "m"));
            Assert.Throws<NoticeException>(() => cache.InsertAlbumMember(Member(5001, 1, "m")));
        }

        [Fact]
        public void PagedFileChainsFullPagesAndFindsItsGroupsAgain()
        {
            string fileName = Path.Combine(folder, "Indexes.dat");
            PagedFile<IndexElement> index = new PagedFile<IndexElement>(fileName);
            foreach (string key in new[] { "alpha", "beta", "gamma" })
            {
                // Each group starts with one page whose header holds the key as UTF-16 bytes. The
                // returned offset is at first both the start page and the last page of the group.
                long start = index.CreatePage(System.Text.Encoding.Unicode.GetBytes(key));
                index.PageGroups.Add(key, new PagesGroupInfo() { StartPagePosition = start, LastPagePosition = start });
            }
            // InsertElementTo returns updated group info, and it is stored back each time so that
            // LastPagePosition follows the chain as pages fill. Versions cycle through i % 3, so
            // element 248 gets 248 - 246 = 2, which the check below reads back.
            for (uint i = 0; i < 250; i++)
                index.PageGroups["alpha"] = index.InsertElementTo(new IndexElement() { AlbumMemberId = i, Version = (short)(i % 3) }, index.PageGroups["alpha"]);
            index.PageGroups["beta"] = index.InsertElementTo(new IndexElement() { AlbumMemberId = 7, Version = 1 }, index.PageGroups["beta"]);
            // Gamma's start page is disabled, and after reopening that group is absent from
            // PageGroups.
            index.DisablePage(index.PageGroups["gamma"].StartPagePosition);
            // The file is closed before reopening so that the second instance reads everything
            // written so far.
            index.Close();

            // Reopening rebuilds PageGroups from the file alone, with no group info passed in.
            PagedFile<IndexElement> reopened = new PagedFile<IndexElement>(fileName);
            Assert.Equal(new[] { "alpha", "beta" }, reopened.PageGroups.Keys.OrderBy(k => k));
            // Reading from the start page walks the whole chain, so all 250 elements come back in
            // insertion order even though they span several pages.
            List<IndexElement> alpha = reopened.ReadPage(reopened.PageGroups["alpha"].StartPagePosition);
            Assert.Equal(Enumerable.Range(0, 250).Select(i => (uint)i), alpha.Select(e => e.AlbumMemberId));
            Assert.Equal(2, alpha[248].Version);
            Assert.Equal(7u, reopened.ReadPage(reopened.PageGroups["beta"].StartPagePosition).Single().AlbumMemberId);

            // The stored group info is used after reopening, so element 999 goes to the end of the
            // existing chain.
            reopened.PageGroups["alpha"] = reopened.InsertElementTo(new IndexElement() { AlbumMemberId = 999 }, reopened.PageGroups["alpha"]);
            Assert.Equal(999u, reopened.ReadPage(reopened.PageGroups["alpha"].StartPagePosition).Last().AlbumMemberId);
            reopened.Close();
        }

        /// <summary>
        /// SearchedMember holds the fixed values the searcher tests query: name "Photo.PNG", size
        /// 2000, custom property 1 as a string, property 2 as a double 4.5, and three history
        /// entries. The first entry is by user 3, the last two are version 2, and the third is the
        /// latest and is a voice-comment insert.
        /// </summary>
        private static AlbumMember SearchedMember()
        {
            AlbumMember member = new AlbumMember("Photo.PNG", 1) { Id = 5, FileSize = 2000 };
            member.History = new List<HistoryItem>()
            {
                new HistoryItem() { OperationType = HistoryOperationTypeEnum.InsertFile, UserId = 3, VersionNumber = 1, Date = new DateTime(2020, 1, 1) },
                new HistoryItem() { OperationType = HistoryOperationTypeEnum.ResizeImage, UserId = 4, VersionNumber = 2, Date = new DateTime(2021, 1, 1) },
                new HistoryItem() { OperationType = HistoryOperationTypeEnum.InsertVoiceComment, UserId = 4, VersionNumber = 2, Date = new DateTime(2022, 1, 1) }
            };
            member.CustomProperties.Add(1, "Blue Sky");
            member.CustomProperties.Add(2, 4.5);
            return member;
        }

        /// <summary>
        /// The criteria arrive as flat triples of property, value and operator. The or flag selects
        /// OR joining, and null is passed as the second argument of the evaluation.
        /// </summary>
        private static bool Matches(bool or, bool caseSensitive, params object[] criteria)
        {
            AlbumMemberSearcher searcher = new AlbumMemberSearcher() { doOR = or };
            // The loop steps by three, so the number of criteria must be a multiple of three, or
            // criteria[i + 1] or criteria[i + 2] runs past the end.
            for (int i = 0; i < criteria.Length; i += 3)
                searcher.AddCriterium("c", criteria[i], criteria[i + 1], (SearchOperatorEnum)criteria[i + 2]);
            // Case sensitivity is set after the criteria are added. The last check in
            // SearcherJoinsWithAndOrAndHonoursCase shows that switching it leaves the stored
            // values unchanged.
            searcher.CaseSensitiveSearch = caseSensitive;
            return searcher.EvaulateSearch(SearchedMember(), null);
        }

        [Fact]
        public void SearcherAppliesEveryOperator()
        {
            CustomPropertyInfo text = new CustomPropertyInfo() { Id = 1 };
            CustomPropertyInfo number = new CustomPropertyInfo() { Id = 2 };
            Assert.True(Matches(false, true,
                IntegratedPropertyEnum.Name, "Photo", SearchOperatorEnum.StarstWith,
                IntegratedPropertyEnum.Name, ".PNG", SearchOperatorEnum.EndsWith,
                IntegratedPropertyEnum.Name, "to.P", SearchOperatorEnum.Contains,
                IntegratedPropertyEnum.Name, "jpg", SearchOperatorEnum.NotContains,
                text, "Blue Sky", SearchOperatorEnum.Equal,
                text, "Red", SearchOperatorEnum.NotEqual,
                number, 4.0, SearchOperatorEnum.GreaterThan,
                number, 4.5, SearchOperatorEnum.LessThanOrEqual,
                IntegratedPropertyEnum.FileSize, 2000u, SearchOperatorEnum.GreaterThanOrEqual,
                IntegratedPropertyEnum.FileSize, 3000u, SearchOperatorEnum.LessThan,
                IntegratedPropertyEnum.CreatedBy, (ushort)3, SearchOperatorEnum.Equal,
                IntegratedPropertyEnum.LastVersionNumber, (short)2, SearchOperatorEnum.Equal,
                IntegratedPropertyEnum.HasVoiceComment, true, SearchOperatorEnum.Equal,
                IntegratedPropertyEnum.DateOfInsertToSystem, new DateTime(2020, 1, 1), SearchOperatorEnum.Equal,
                IntegratedPropertyEnum.DateOfLastUpdate, new DateTime(2021, 6, 1), SearchOperatorEnum.GreaterThan));

            // These checks hit the boundaries: 4.5 < 4.5 and 2000 != 2000 are false. The last
            // update falls after the compared date, so LessThanOrEqual fails.
            Assert.False(Matches(false, true, number, 4.5, SearchOperatorEnum.LessThan));
            Assert.False(Matches(false, true, IntegratedPropertyEnum.FileSize, 2000u, SearchOperatorEnum.NotEqual));
            Assert.False(Matches(false, true, IntegratedPropertyEnum.DateOfLastUpdate, new DateTime(2021, 6, 1), SearchOperatorEnum.LessThanOrEqual));
        }

        [Fact]
        public void SearcherJoinsWithAndOrAndHonoursCase()
        {
            CustomPropertyInfo missing = new CustomPropertyInfo() { Id = 9 };
            // With case sensitivity on, "photo" is not a prefix of "Photo.PNG". With it off,
            // "PHOTO" matches.
            Assert.False(Matches(false, true, IntegratedPropertyEnum.Name, "photo", SearchOperatorEnum.StarstWith));
            Assert.True(Matches(false, false, IntegratedPropertyEnum.Name, "PHOTO", SearchOperatorEnum.StarstWith));

            // Property 9 is not on the member, so its criterion fails. Under AND that sinks the
            // whole search, while under OR the name criterion alone is enough.
            Assert.False(Matches(false, false, IntegratedPropertyEnum.Name, "photo", SearchOperatorEnum.Contains, missing, "x", SearchOperatorEnum.Equal));
            Assert.True(Matches(true, false, missing, "x", SearchOperatorEnum.Equal, IntegratedPropertyEnum.Name, "photo", SearchOperatorEnum.Contains));
            Assert.False(Matches(true, false, IntegratedPropertyEnum.Name, "jpg", SearchOperatorEnum.Contains, IntegratedPropertyEnum.FileSize, 1u, SearchOperatorEnum.Equal));
            // With no criteria, AND yields true and OR yields false, as an empty conjunction and
            // an empty disjunction do.
            Assert.True(Matches(false, true));
            Assert.False(Matches(true, true));

            // Turning case sensitivity off and back on must leave the stored criterion value
            // "Photo" exactly as it was added.
            AlbumMemberSearcher searcher = new AlbumMemberSearcher();
            searcher.AddCriterium("c", IntegratedPropertyEnum.Name, "Photo", SearchOperatorEnum.Equal);
            searcher.CaseSensitiveSearch = false;
            searcher.CaseSensitiveSearch = true;
            Assert.Equal("Photo", searcher.searchCriteria[0].Value);
        }
    }
}
