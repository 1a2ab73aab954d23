/*
 * Tests one album member against a list of search criteria, joined by AND or, when doOR is set, by
 * OR. AddCriterium stores each value twice: as given, and as a working copy that is lowercased for
 * case-insensitive search. The CaseSensitiveSearch setter rebuilds the working copies from the
 * originals. EvaulateSearch reads each criterion's property from the member's custom properties or
 * from a built-in property. It loads the member's history at most once per call and asks the
 * client helper for album and category. It then compares the property with the criterion value by
 * operator and runtime type.
 */
using System;
using System.Collections.Generic;
using Common.CBO;
using Raltanex.MyRepositoryData.CBO;
using Raltanex.Common.Types;
using Common.Enums;

namespace Raltanex.MyRepositoryData
{
	[Serializable]
	public class AlbumMemberSearcher
	{
		/// <summary>
		/// Defaults to false, so searches are case-insensitive unless CaseSensitiveSearch is set to
		/// true.
		/// </summary>
		private bool caseSensitiveSearch;

		/// <summary>
		/// When true, one matching criterion is enough for EvaulateSearch to return true; when
		/// false, every criterion must match.
		/// </summary>
		public bool doOR { get; set; }
		public bool CaseSensitiveSearch
		{
			get{return caseSensitiveSearch;}
			// Resetting every Value from OriginalValue first means switching back to
			// case-sensitive restores the original casing; only string values are ever lowered.
			set
			{
				caseSensitiveSearch = value;
				
				//vratit to na povodne hodnoty
				searchCriteria.ForEach(s => s.Value = s.OriginalValue);

				if (!value) //ak nie je case senzitivny, tak to pretupit na male pismena
					searchCriteria.ForEach(s => {if (s.Value is string) s.Value = s.Value.ToString().ToLower();});
			}
		}
		/// <summary>
		/// Evaluated in list order, and evaluation stops at the first criterion that settles the
		/// result.
		/// </summary>
		public List<SearchCriterium> searchCriteria = new List<SearchCriterium>();

		public AlbumMemberSearcher()
		{
			
		}

		/// <summary>
		/// property must be a CustomPropertyInfo or a boxed IntegratedPropertyEnum, the two kinds
		/// EvaulateSearch handles; any other object fails the enum cast there.
		/// </summary>
		public void AddCriterium(string caption, object property, object value, SearchOperatorEnum searchOperation)
		{
			// Lowered as the CaseSensitiveSearch setter lowers it, since that setter may never be called.
			searchCriteria.Add(new SearchCriterium(){Name = caption, Property = property, Value = !caseSensitiveSearch && value is string ? value.ToString().ToLower() : value, OriginalValue = value, SearchOperator = searchOperation});
		}

		/// <summary>
		/// Loads the member's history only on the first call within one EvaulateSearch run; later
		/// criteria reuse the same list through the ref parameter.
		/// </summary>
		void SetHistory(AlbumMember albumMember, ref List<HistoryItem> history)
		{							
			if (history == null)
				history = albumMember.History;
		}

		/// <summary>
		/// Acts as exclusive-or: with doOR false a check returns on a failed criterion, with doOR
		/// true the same check is flipped so it returns on a matched one.
		/// </summary>
		bool Negate(bool input, bool doNegate)
		{
			if (doNegate)
				return !input;
			else
				return input;
		}

		/// <summary>
		/// An empty criteria list yields true under AND and false under OR. Example: criteria Name
		/// Contains "sea" and Name EndsWith ".png", member "Sea.jpg" lowered to "sea.jpg": under
		/// AND the first passes, the second fails and false is returned; under OR the first match
		/// returns true at once.
		/// </summary>
		public bool EvaulateSearch(AlbumMember albumMember, Common.Types.IGetDetailById clientHelper)
		{
			// Shared by all criteria of this call, so history is fetched at most once.
			List<HistoryItem> history = null;

			foreach(SearchCriterium criterium in searchCriteria)
			{
				object property = null;

				// A member lacking the custom property counts as a non-match: skipped under OR,
				// immediate false under AND.
				if (criterium.Property is CustomPropertyInfo) //custom properties
				{
					if (!albumMember.CustomProperties.ContainsKey(((CustomPropertyInfo)criterium.Property).Id))
					{
						if (doOR)
							continue;
						else
							return false;
					}
					else
						property = albumMember.CustomProperties[((CustomPropertyInfo)criterium.Property).Id];
				}
				else
				{
					switch((IntegratedPropertyEnum)criterium.Property)
					{
						case IntegratedPropertyEnum.Category:
							// Category is matched by the id of the category of the member's album,
							// found through two lookups on the client helper.
							AlbumItem album = clientHelper.GetAlbumById(albumMember.AlbumId);
							CategoryItem category = clientHelper.GetCategoryById(album.CategoryId);

							property = category.Id;
							break;
						case IntegratedPropertyEnum.CreatedBy:
							SetHistory(albumMember, ref history);

							// The creator is taken from the first history entry, so the history
							// list must not be empty here.
							property = history[0].UserId;
							break;
						case IntegratedPropertyEnum.DateOfInsertToSystem:
							SetHistory(albumMember, ref history);

							property = albumMember.GetDateOfInsertToSystem(history);
							break;
						case IntegratedPropertyEnum.DateOfLastUpdate:
							SetHistory(albumMember, ref history);

							property = albumMember.GetTimeStamp(history);
							break;
						case IntegratedPropertyEnum.HasVoiceComment:
							SetHistory(albumMember, ref history);

							property = albumMember.GetHasVoiceComment(history);
							break;
						case IntegratedPropertyEnum.LastVersionNumber:
							SetHistory(albumMember, ref history);

							property = albumMember.GetLastVersionNumber(history);
							break;
						case IntegratedPropertyEnum.Name:
							property = albumMember.Name;
							break;
						case IntegratedPropertyEnum.FileSize:
							property = albumMember.FileSize;
							break;
						default: 
							// Reached for an IntegratedPropertyEnum value not listed above; a
							// property object that is neither a CustomPropertyInfo nor this enum
							// fails earlier at the cast.
							throw new Exception("Unknown IntegratedPropertyEnum value.");
					}
				}

				// Criterion values were already lowered by AddCriterium or the CaseSensitiveSearch
				// setter, so only the property needs lowering here.
				if (!CaseSensitiveSearch && property is string) //ak nie je case senzitvny search, konvertovat property na male
					property = property.ToString().ToLower();
				 
				// Each check is phrased as the failure of the criterion and passed through Negate,
				// so a true result means a fail under AND and a match under OR; either way doOR is
				// returned.
				switch (criterium.SearchOperator)
				{
					// The text operators go through ToString, so they work on a property of any
					// type.
					case SearchOperatorEnum.Contains:
						if (Negate(!property.ToString().Contains(criterium.Value.ToString()), doOR))
							return doOR;
						break;
					case SearchOperatorEnum.NotContains:
						if (Negate(property.ToString().Contains(criterium.Value.ToString()), doOR))  //positive => negate => doOR
							return doOR;
						break;
					case SearchOperatorEnum.StarstWith:
						if (Negate(!property.ToString().StartsWith(criterium.Value.ToString()), doOR))
							return doOR;
						break;					
					case SearchOperatorEnum.EndsWith:
						if (Negate(!property.ToString().EndsWith(criterium.Value.ToString()), doOR))
							return doOR;
						break;
					// Only string, double, DateTime, bool, short, ushort and uint are compared;
					// for other property types no check fires and the loop goes on. The criterion
					// value must be boxed as the same type, since unboxing needs an exact type
					// match.
					case SearchOperatorEnum.Equal:
						if (property is string && Negate(property.ToString() != criterium.Value.ToString(), doOR))
							return doOR;
						 
						if (property is double && Negate((double)property != (double)criterium.Value, doOR))
							return doOR;
											 
						if (property is DateTime && Negate((DateTime)property != (DateTime)criterium.Value, doOR))
							return doOR;
												 
						if (property is Boolean && Negate((Boolean)property != (Boolean)criterium.Value, doOR))
							return doOR;

						if (property is short && Negate((short)property != (short)criterium.Value, doOR))
							return doOR;

						if (property is ushort && Negate((ushort)property != (ushort)criterium.Value, doOR))
							return doOR;

						if (property is uint && Negate((uint)property != (uint)criterium.Value, doOR))
							return doOR;

						break;
					case SearchOperatorEnum.NotEqual:
						if (property is string && Negate(property.ToString() == criterium.Value.ToString(), doOR))
							return doOR;
						 
						if (property is double && Negate((double)property == (double)criterium.Value, doOR))
							return doOR;
						 
						if (property is DateTime && Negate((DateTime)property == (DateTime)criterium.Value, doOR))
							return doOR;
						 
						if (property is Boolean && Negate((Boolean)property == (Boolean)criterium.Value, doOR))
							return doOR;

						if (property is short && Negate((short)property == (short)criterium.Value, doOR))
							return doOR;
								
						if (property is ushort && Negate((ushort)property == (ushort)criterium.Value, doOR))
							return doOR;

						if (property is uint && Negate((uint)property == (uint)criterium.Value, doOR))
							return doOR;

						break;
					 // Strings are ordered with String.CompareTo, which uses the current culture;
					 // bool has no ordering check here.
					 case SearchOperatorEnum.GreaterThan:
						if (property is string && Negate((property.ToString().CompareTo(criterium.Value.ToString()) <= 0), doOR))
							return doOR;
						 
						if (property is double && Negate(!((double)property > (double)criterium.Value), doOR))
							return doOR;

						if (property is DateTime && Negate(!((DateTime)property > (DateTime)criterium.Value), doOR))
							return doOR;

						if (property is short && Negate(((short)property <= (short)criterium.Value), doOR))
							return doOR;

						if (property is ushort && Negate(((ushort)property <= (ushort)criterium.Value), doOR))
							return doOR;

						if (property is uint && Negate(((uint)property <= (uint)criterium.Value), doOR))
							return doOR;
						break;
					case SearchOperatorEnum.LessThan:
						if (property is string && Negate((property.ToString().CompareTo(criterium.Value.ToString()) >= 0), doOR))
							return doOR;
						 
						if (property is double && Negate(!((double)property < (double)criterium.Value), doOR))
							return doOR;
						 
						if (property is DateTime && Negate(!((DateTime)property < (DateTime)criterium.Value), doOR))
							return doOR;

						if (property is short && Negate(((short)property >= (short)criterium.Value), doOR))
							return doOR;

						if (property is ushort && Negate(((ushort)property >= (ushort)criterium.Value), doOR))
							return doOR;

						if (property is uint && Negate(((uint)property >= (uint)criterium.Value), doOR))
							return doOR;
						
						break;
					case SearchOperatorEnum.GreaterThanOrEqual:
						if (property is string && Negate((property.ToString().CompareTo(criterium.Value.ToString()) < 0), doOR))
							return doOR;

						if (property is double && Negate(!((double)property >= (double)criterium.Value), doOR))
							return doOR;

						if (property is DateTime && Negate(!((DateTime)property >= (DateTime)criterium.Value), doOR))
							return doOR;

						if (property is short && Negate(((short)property < (short)criterium.Value), doOR))
							return doOR;

						if (property is ushort && Negate(((ushort)property < (ushort)criterium.Value), doOR))
							return doOR;

						if (property is uint && Negate(((uint)property < (uint)criterium.Value), doOR))
							return doOR;
						break;
					case SearchOperatorEnum.LessThanOrEqual:
						if (property is string && Negate((property.ToString().CompareTo(criterium.Value.ToString()) > 0), doOR))
							return doOR;
						 
						if (property is double && Negate(!((double)property <= (double)criterium.Value), doOR))
							return doOR;
						 
						if (property is DateTime && Negate(!((DateTime)property <= (DateTime)criterium.Value), doOR))
							return doOR;

						if (property is short && Negate(((short)property > (short)criterium.Value), doOR))
							return doOR;

						if (property is ushort && Negate(((ushort)property > (ushort)criterium.Value), doOR))
							return doOR;

						if (property is uint && Negate(((uint)property > (uint)criterium.Value), doOR))
							return doOR;
						break;
				}
			}
			 
			// Reached only when no criterion settled the result: under AND every criterion passed,
			// under OR none matched.
			return !doOR; //ak OR - fail, ak and, tak pass
		}
	}
}
