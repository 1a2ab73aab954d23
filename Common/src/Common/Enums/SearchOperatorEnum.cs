/*
 * Defines comparison operators for searches and gives each one default and "sk-SK" display texts
 * through EnumDescriptor. The spaces inside the texts are part of what is shown, so editing them
 * changes the displayed labels.
 */
using System;
using Utils;

namespace Common.Enums
{
    [EnumDescriptor((int)SearchOperatorEnum.Equal, "=")]
    [EnumDescriptor((int)SearchOperatorEnum.NotEqual, "!= (Not equal)")]
    [EnumDescriptor((int)SearchOperatorEnum.LessThan, "<  (Less than)")]
    [EnumDescriptor((int)SearchOperatorEnum.LessThanOrEqual, "<= (Less than or equal)")]
    [EnumDescriptor((int)SearchOperatorEnum.GreaterThan, ">  (Greater than)")]
    [EnumDescriptor((int)SearchOperatorEnum.GreaterThanOrEqual, ">= (Greater than or equal)")]
    [EnumDescriptor((int)SearchOperatorEnum.Contains, "   Contains")]
    [EnumDescriptor((int)SearchOperatorEnum.NotContains, "   Not contains")]
    [EnumDescriptor((int)SearchOperatorEnum.StarstWith, "   Starts with")]
    [EnumDescriptor((int)SearchOperatorEnum.EndsWith, "   Ends with")]

    //Slovak version 
    [EnumDescriptor((int)SearchOperatorEnum.Equal, "=", "sk-SK")]
    [EnumDescriptor((int)SearchOperatorEnum.NotEqual, "!= (Rôzny od)", "sk-SK")]
    [EnumDescriptor((int)SearchOperatorEnum.LessThan, "<  (Menší ako)", "sk-SK")]
    [EnumDescriptor((int)SearchOperatorEnum.LessThanOrEqual, "<= (menší, rovný ako)", "sk-SK")]
    [EnumDescriptor((int)SearchOperatorEnum.GreaterThan, ">  (väčší ako)", "sk-SK")]
    [EnumDescriptor((int)SearchOperatorEnum.GreaterThanOrEqual, ">= (väčší, rovný ako)", "sk-SK")]
    [EnumDescriptor((int)SearchOperatorEnum.Contains, "   Obsahuje", "sk-SK")]
    [EnumDescriptor((int)SearchOperatorEnum.NotContains, "   Neobsahuje", "sk-SK")]
    [EnumDescriptor((int)SearchOperatorEnum.StarstWith, "   Začína na", "sk-SK")]
    [EnumDescriptor((int)SearchOperatorEnum.EndsWith, "   Končí na", "sk-SK")]

    public enum SearchOperatorEnum
    {
        /// <summary>
        /// Numbering starts at 1, so default(SearchOperatorEnum), which is 0, matches no named
        /// operator and has no descriptor.
        /// </summary>
        Equal = 1,
        NotEqual = 2,
        LessThan = 3,
        LessThanOrEqual = 4,
        GreaterThan = 5,
        GreaterThanOrEqual = 6,
        Contains = 7,
        NotContains = 8,
        /// <summary>
        /// Keep the name exactly as StarstWith, since both descriptor sets reference it.
        /// </summary>
        StarstWith = 9,
        EndsWith = 10
    }
}
