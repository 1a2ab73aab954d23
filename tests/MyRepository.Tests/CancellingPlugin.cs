using System.Collections.Generic;
using Raltanex.Common.CBO;
using Raltanex.Common.Types;

namespace MyRepository.Tests
{
    /// <summary>
    /// The server plug-in the tests load: cancels a document that holds the word "forbidden",
    /// an update that names a document "locked", giving its insert date, and the removal of one
    /// named "keep.txt".
    /// </summary>
    public class CancellingPlugin : ServerPlugin
    {
        public override void BeforeInsert(bool isInsertingNewVersion, Document document, List<string> fullTextKeys, ref string cancelReason)
        {
            if (fullTextKeys.Contains("forbidden"))
                cancelReason = "forbidden word";
        }

        public override void BeforeUpdate(Document document, ref string cancelReason)
        {
            if (document.Name == "locked")
                cancelReason = "locked name inserted " + document.DateOfInsertToSystem.ToString("o");
        }

        public override void BeforeRemove(Document document, ref string cancelReason)
        {
            if (document.Name == "keep.txt")
                cancelReason = "kept";
        }
    }
}
