/*
 * A serializable base item holding an id, name, comment and a history kept as a packed byte array.
 * History converts between that array and a list of fixed-size HistoryItem records on every get
 * and set. The timestamp, insert date and user lookup all work from that parsed list, using its
 * last entry as the timestamp and its first as the insert date.
 */
using System;
using System.Collections.Generic;
using Common.Enums;

namespace Common.CBO
{
    [Serializable]
    public class BaseItem
    {
        protected uint id = 0;
        /// <summary>
        /// Packed history: HistoryItem.HISTORY_LENGTH bytes per entry, back to back; null means no
        /// history.
        /// </summary>
        protected byte[] historyData = null;
        protected String name = "";
        protected String comment = "";

        public BaseItem() { }

        public BaseItem(string _itemName)
        {
            this.name = _itemName;
        }

        /// <summary>
        /// Global id of folder or document.
        /// </summary>
        public uint Id
        {
            get { return id; }
            set { this.id = value; }
        }
        
        public DateTime TimeStamp
        {
            get {
                return GetTimeStamp(this.History);
                }
        }

        /// <summary>
        /// Returns the last entry's date; a null or empty list throws, so callers need at least one
        /// history entry.
        /// </summary>
        public DateTime GetTimeStamp(List<HistoryItem> history)
        {
            return history[history.Count-1].Date;
        }

        public DateTime DateOfInsertToSystem
        {
            get {
                    return GetDateOfInsertToSystem(this.History);
                }
        }

        /// <summary>
        /// Returns the first entry's date, with the same need for a non-empty list.
        /// </summary>
        public DateTime GetDateOfInsertToSystem(List<HistoryItem> history)
        {
            return history[0].Date;

        }

        /// <summary>
        /// Each get builds a fresh list from the bytes, so changes to returned items reach
        /// historyData only when the list is assigned back through the setter.
        /// </summary>
        public List<HistoryItem> History
        {
            get
            {
                if (historyData == null || historyData.Length ==0 )
                {
                    return null;
                }
                    // Integer division drops trailing bytes that do not fill a whole record, so an
                    // array two and a half records long yields 2 entries.
                    int cnt = historyData.Length / HistoryItem.HISTORY_LENGTH;

                    List<HistoryItem> parsedHistory = new List<HistoryItem>();
                    for (int i = 0; i < cnt; i++)
                    {
                        int offset = i * HistoryItem.HISTORY_LENGTH;
                        // Copies the thirteen bytes from offset to offset+12 into byte0 through
                        // byte12 of a new record.
                        parsedHistory.Add(new HistoryItem()
                        {
                            byte0 = historyData[offset],
                            byte1 = historyData[offset + 1],
                            byte2 = historyData[offset + 2],
                            byte3 = historyData[offset + 3],
                            byte4 = historyData[offset + 4],
                            byte5 = historyData[offset + 5],
                            byte6 = historyData[offset + 6],
                            byte7 = historyData[offset + 7],
                            byte8 = historyData[offset + 8],
                            byte9 = historyData[offset + 9],
                            byte10 = historyData[offset + 10],
                            byte11 = historyData[offset + 11],
                            byte12 = historyData[offset + 12]
                        });
                    }
                    return parsedHistory;
                }
                set
                {
                    // Rebuilds the array from scratch, sized for the new list. An empty list gives
                    // a zero-length array, which the getter reads back as null; assigning null
                    // throws at value.Count.
                    historyData = new byte[value.Count * HistoryItem.HISTORY_LENGTH];
                    for (int i = 0; i < value.Count; i++)
                    {
                        HistoryItem his = value[i];
                        int offset = i * HistoryItem.HISTORY_LENGTH;
                        historyData[offset] = his.byte0;
                        historyData[offset + 1] = his.byte1;
                        historyData[offset + 2] = his.byte2;
                        historyData[offset + 3] = his.byte3;
                        historyData[offset + 4] = his.byte4;
                        historyData[offset + 5] = his.byte5;
                        historyData[offset + 6] = his.byte6;
                        historyData[offset + 7] = his.byte7;
                        historyData[offset + 8] = his.byte8;
                        historyData[offset + 9] = his.byte9;
                        historyData[offset + 10] = his.byte10;
                        historyData[offset + 11] = his.byte11;
                        historyData[offset + 12] = his.byte12;
                    }
                }

        }

        /// <summary>
        /// Parses the whole history and returns true at the first entry whose UserId matches.
        /// </summary>
        public bool HistoryContainsUser(ushort userId)
        {
            // No history data gives null, which holds no user.
            List<HistoryItem> history = History;
            if (history == null)
                return false;
            foreach (HistoryItem his in history)
                if (his.UserId == userId)
                    return true;

            return false;
        }

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public String Comment
        {
            get { return comment; }
            set { comment = value; }
        }
    }
}
