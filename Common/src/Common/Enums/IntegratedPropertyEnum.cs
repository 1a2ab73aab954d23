/*
 * Names the built-in file properties and gives each one a display text through EnumDescriptor
 * attributes. Attributes without a culture argument hold the default texts, and those tagged
 * "sk-SK" hold the Slovak ones.
 */
using Utils;

namespace Common.Enums
{
    /// <summary>
    /// Descriptors key on the cast member value, so renumbering a member keeps its texts matched. A
    /// new member needs its own default and "sk-SK" lines.
    /// </summary>
    [EnumDescriptor((int)IntegratedPropertyEnum.Category, "Category")]
    [EnumDescriptor((int)IntegratedPropertyEnum.Name, "Name")]
    [EnumDescriptor((int)IntegratedPropertyEnum.HasVoiceComment, "HasVoiceComment")]
    [EnumDescriptor((int)IntegratedPropertyEnum.DateOfInsertToSystem, "DateOfInsertToSystem")]
    [EnumDescriptor((int)IntegratedPropertyEnum.DateOfLastUpdate, "DateOfLastUpdate")]
    [EnumDescriptor((int)IntegratedPropertyEnum.LastVersionNumber, "LastVersionNumber")]
    [EnumDescriptor((int)IntegratedPropertyEnum.CreatedBy, "CreatedBy")]
    [EnumDescriptor((int)IntegratedPropertyEnum.FileSize, "File size")]
    
    //---- Slovak version 
    [EnumDescriptor((int)IntegratedPropertyEnum.Category, "Kategória", "sk-SK")]
    [EnumDescriptor((int)IntegratedPropertyEnum.Name, "Názov", "sk-SK")]
    [EnumDescriptor((int)IntegratedPropertyEnum.HasVoiceComment, "Obsahuje hlasovú poznámku", "sk-SK")]
    [EnumDescriptor((int)IntegratedPropertyEnum.DateOfInsertToSystem, "Dátum vloženia do systému", "sk-SK")]
    [EnumDescriptor((int)IntegratedPropertyEnum.DateOfLastUpdate, "Dátum poslednej zmeny", "sk-SK")]
    [EnumDescriptor((int)IntegratedPropertyEnum.LastVersionNumber, "Počet verzií", "sk-SK")]
    [EnumDescriptor((int)IntegratedPropertyEnum.CreatedBy, "Vytvorené užívateľom", "sk-SK")]
    [EnumDescriptor((int)IntegratedPropertyEnum.FileSize, "Veľkosť súboru", "sk-SK")]

    public enum IntegratedPropertyEnum
    {
        /// <summary>
        /// Values run from 0 to 7 with no gaps, and Category is also
        /// default(IntegratedPropertyEnum).
        /// </summary>
        Category = 0,
        Name = 1,
        HasVoiceComment = 2,
        DateOfInsertToSystem = 3,
        DateOfLastUpdate = 4,
        LastVersionNumber = 5,
        CreatedBy = 6,
        FileSize = 7
    }
}
