/*
 * Contract for struct elements that write and read themselves and report their fixed byte size.
 */
using System.IO;

namespace Raltanex.MyRepositoryData
{
    public interface IPagedElement<TStruct> where TStruct : struct
    {
        void WriteTo(BinaryWriter writer);
        void FromReader(BinaryReader reader);
        int ElementSize();
    }
}
