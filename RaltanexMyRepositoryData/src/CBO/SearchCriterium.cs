/*
 * Holds one search condition: the property to read, the operator, and the value as given plus its
 * working copy.
 */
using System;
using Common.Enums;

namespace Raltanex.MyRepositoryData.CBO
{
	[Serializable]
	public class SearchCriterium
	{
		public object Property { get; set; }
		public object Value { get; set; }
		public object OriginalValue { get; set; } //case sensistive
		public SearchOperatorEnum SearchOperator { get; set; }
		public string Name { get; set; }
	}
}
