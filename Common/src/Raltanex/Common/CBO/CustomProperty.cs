/*
 * Holds one custom property: a fixed id, name and declared TypeCode, with a settable Value. The
 * constructor does not check Value against the TypeCode.
 */
using System;

namespace Raltanex.Common.CBO
{
    public class CustomProperty
    {
        public TypeCode Type { get; private set; }
        public ushort Id { get; private set; }
        public string Name { get; private set; }
        public object Value { get; set; }


        public CustomProperty(ushort id, string name, TypeCode typeCode, object value)
        {
            this.Id = id;
            this.Name = name;
            this.Value = value;
            this.Type = typeCode;
        }
    }
}
