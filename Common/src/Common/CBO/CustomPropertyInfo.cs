/*
 * A serializable definition of one custom property: id, display name, value TypeCode, timestamp,
 * and a regular expression with options and an error message. AlbumMember uses the id as its
 * dictionary key and checks values against Type. ToString returns the name, so bound lists show
 * it.
 */
using System;
using System.Text.RegularExpressions;

namespace Common.CBO
{
    [Serializable]
    public class CustomPropertyInfo
    {
        ushort id;
        public ushort Id
        {
            get { return id; }
            set { id = value; }
        }

        protected String name;
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        protected String regularExpression;
        public String RegularExpression
        {
            get { return regularExpression; }
            set { regularExpression = value; }
        }

        protected String regExErrorMessage;
        public String RegExErrorMessage
        {
            get { return regExErrorMessage; }
            set { regExErrorMessage = value; }
        }

        protected RegexOptions regExOptions;
        public RegexOptions RegExOptions
        {
            get { return regExOptions; }
            set { regExOptions = value; }
        }

        /// <summary>
        /// UnwrapCustomProp keeps a value only when its TypeCode equals this.
        /// </summary>
        TypeCode type;
        public TypeCode Type
        {
            get { return type; }
            set { type = value; }
        }

        DateTime timeStamp;
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        public override string ToString()
        {
            return name;
        }
    }
}
