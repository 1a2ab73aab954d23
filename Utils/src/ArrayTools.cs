using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace Utils
{
    /// <summary>
    /// Binary serialization of the objects sent between client and server, and text helpers.
    /// </summary>
    public static class ArrayTools
    {
        public static byte[] BinarySerializeObject(object objectToSerialize)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, objectToSerialize);
                return ms.ToArray();
            }
        }

        public static object BinaryDeserializeObject(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                return new BinaryFormatter().Deserialize(ms);
            }
        }

        /// <summary>
        /// Deserializes bytes from the network; an object of any type but the expected ones
        /// throws SerializationException before it is made.
        /// </summary>
        public static object BinaryDeserializeObject(byte[] data, params Type[] expectedTypes)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                return new BinaryFormatter() { Binder = new ExpectedTypesBinder(expectedTypes) }.Deserialize(ms);
            }
        }

        private class ExpectedTypesBinder : SerializationBinder
        {
            private readonly Type[] expectedTypes;

            public ExpectedTypesBinder(Type[] expectedTypes)
            {
                this.expectedTypes = expectedTypes;
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (Type type in expectedTypes)
                    if (type.FullName == typeName)
                        return type;
                throw new SerializationException(typeName);
            }
        }

        /// <summary>
        /// "Kategória" gives "Kategoria": letters are split from their marks and the marks dropped.
        /// </summary>
        public static string RemoveDiacritics(string text)
        {
            StringBuilder result = new StringBuilder(text.Length);
            foreach (char c in text.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    result.Append(c);
            }
            return result.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
