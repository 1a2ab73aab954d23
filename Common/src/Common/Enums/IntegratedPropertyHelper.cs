using System;

namespace Common.Enums
{
    /// <summary>
    /// The helper class of IntegratedPropertyEnum. Contains the data type of each enum.
    /// Note: Category property has the uint data type.
    /// </summary>
    public class IntegratedPropertyHelper
    {
        /// <summary>
        /// Returns the type of IntegratedPropertyEnum
        /// </summary>
        /// <param name="integratedProperty"></param>
        /// <returns></returns>
        public static TypeCode GetType(IntegratedPropertyEnum integratedProperty)
        {
            // Every IntegratedPropertyEnum member needs a case here; a member without one makes
            // this method throw.
            switch (integratedProperty)
            {
                case IntegratedPropertyEnum.Category:
                    return TypeCode.UInt32;
                case IntegratedPropertyEnum.CreatedBy:
                    return TypeCode.UInt16;
                case IntegratedPropertyEnum.DateOfInsertToSystem:
                    return TypeCode.DateTime;
                case IntegratedPropertyEnum.DateOfLastUpdate:
                    return TypeCode.DateTime;
                case IntegratedPropertyEnum.HasVoiceComment:
                    return TypeCode.Boolean;
                case IntegratedPropertyEnum.LastVersionNumber:
                    // LastVersionNumber is signed Int16, while the other integer properties are
                    // unsigned.
                    return TypeCode.Int16;
                case IntegratedPropertyEnum.Name:
                    return TypeCode.String;
                case IntegratedPropertyEnum.FileSize:
                    return TypeCode.UInt32;
                default:
                    // Reached for any enum value without a case, including values cast from
                    // integers outside the enum.
                    throw new Exception("Unknown IntegratedPropertyEnum value.");
            }
        }
    }
}
