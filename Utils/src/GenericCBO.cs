/*
 * Small containers: two or three values of any types that can be binary serialized, a text and
 * value pair for combo boxes, and an attribute that labels the values of an enum.
 */
using System;

namespace Utils
{
    /// <summary>
    /// BinaryFormatter can write an instance only when the values held in FirstObject and
    /// SecondObject are serializable too.
    /// </summary>
    [Serializable]
    public class GenericDuoCBO<T1, T2>
    {
        public GenericDuoCBO() { }

        public GenericDuoCBO(T1 firstObject, T2 secondObject)
        {
            FirstObject = firstObject;
            SecondObject = secondObject;
        }

        public T1 FirstObject { get; set; }
        public T2 SecondObject { get; set; }
    }

    /// <summary>
    /// Serializable is not inherited, so the subclass repeats it; a GenericTrio can be passed
    /// wherever a GenericDuoCBO of its first two types is expected.
    /// </summary>
    [Serializable]
    public class GenericTrio<T1, T2, T3> : GenericDuoCBO<T1, T2>
    {
        public GenericTrio() { }

        public GenericTrio(T1 firstObject, T2 secondObject, T3 thirdObject)
            : base(firstObject, secondObject)
        {
            ThirdObject = thirdObject;
        }

        public T3 ThirdObject { get; set; }
    }

    /// <summary>
    /// A display text and its value, for combo boxes bound with DisplayMember "Text" and
    /// ValueMember "Value".
    /// </summary>
    public class ComboItem
    {
        public ComboItem(string text, object value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// Labels an enum value with a text, optionally for one culture.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum, AllowMultiple = true)]
    public class EnumDescriptorAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple lets one enum carry many of these, each naming a value by its int; this
        /// constructor leaves Culture null.
        /// </summary>
        public EnumDescriptorAttribute(int value, string description) : this(value, description, null) { }

        public EnumDescriptorAttribute(int value, string description, string culture)
        {
            Value = value;
            Description = description;
            Culture = culture;
        }

        public int Value { get; private set; }
        public string Description { get; private set; }
        public string Culture { get; private set; }
    }
}
