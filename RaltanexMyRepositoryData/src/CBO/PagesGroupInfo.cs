/*
 * Holds the start and last page positions of a group of pages, plus a byte count of used chunks.
 */
using System;
using Common.CBO;

namespace Raltanex.MyRepositoryData.CBO
{
    public class PagesGroupInfo
    {
        public Int64 StartPagePosition { get; set; }
        public Int64 LastPagePosition { get; set; }
        public byte UsedChunks { get; set; }
   
        public PagesGroupInfo() { }
    }
}
