/*
 * Records one history entry: when, which user, and what operation on which target; UserName's
 * backing field is marked NonSerialized, so binary serialization skips it.
 */
using System;
using System.Xml.Serialization;
using Common.Enums;

namespace Raltanex.MyRepositoryData.CBO
{
    [Serializable]
    public class GlobalHistory 
    {
        public DateTime Date { get; set; }
        public ushort UserId { get; set; }
        public HistoryOperationTypeEnum Action { get; set; }
        public String Target { get; set; }
        public uint? TargetCategoryId { get; set; }

        [NonSerialized ]
        private string userName;
        public String UserName { get { return userName; }
            set { userName = value; } }
    }
}
