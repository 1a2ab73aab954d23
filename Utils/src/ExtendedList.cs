/*
 * Holds every item given at construction in allItems and shows in the BindingList only those that
 * pass the filter, in the chosen sort order. Setting Filter, applying a sort and removing one each
 * end in Refresh, which rebuilds the shown items from allItems, so filter and sort always work on
 * the full set. Items added or removed through the BindingList itself change only the shown list
 * until the next Refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Raltanex.Utils
{
    /// <summary>
    /// A bindable list that a BindingSource can filter and a DataGridView can sort. Filter takes
    /// terms joined by '&amp;', of which any may match: "Prop = value" for equal text and
    /// "Prop%text" for text that contains, ignoring case.
    /// </summary>
    public class ExtendedList<T> : BindingList<T>, IBindingListView
    {
        private readonly List<T> allItems;
        private string filter;
        private PropertyDescriptor sortProperty;
        private ListSortDirection sortDirection;

        public ExtendedList(IEnumerable items)
        {
            // Cast throws InvalidCastException for an element that is not a T; ToList copies the
            // sequence, so later changes to the caller's collection are not seen.
            allItems = items.Cast<T>().ToList();
            Refresh();
        }

        public string Filter
        {
            get { return filter; }
            set
            {
                // Assigning the same text again still rebuilds; null or empty shows every item.
                filter = value;
                Refresh();
            }
        }

        public void RemoveFilter()
        {
            Filter = null;
        }

        private bool Matches(T item)
        {
            if (string.IsNullOrEmpty(filter))
                return true;

            // Example: "Name = eve&Comment%Test" gives two terms. The first splits at '=' into
            // "Name " and " eve", both trimmed, and needs exact, case-sensitive text. The second
            // needs Comment to contain "Test" in any case, with the search text left untrimmed. A
            // null value counts as "".
            foreach (string term in filter.Split('&'))
            {
                bool contains = term.Contains('%');
                string[] parts = term.Split(contains ? '%' : '=');
                PropertyDescriptor property = TypeDescriptor.GetProperties(typeof(T))[parts[0].Trim()];
                object value = property.GetValue(item);
                string text = value == null ? "" : value.ToString();
                if (contains ? text.IndexOf(parts[1], StringComparison.OrdinalIgnoreCase) >= 0 : text == parts[1].Trim())
                    return true;
            }
            return false;
        }

        private void Refresh()
        {
            // OrderBy is stable, so equal keys keep their order from allItems; keys go to the
            // default comparer, which throws for values that are not comparable.
            IEnumerable<T> items = allItems.Where(Matches);
            if (sortProperty != null)
            {
                items = sortDirection == ListSortDirection.Ascending
                    ? items.OrderBy(i => sortProperty.GetValue(i))
                    : items.OrderByDescending(i => sortProperty.GetValue(i));
            }
            List<T> shown = items.ToList();
            Items.Clear();
            // Adding to Items, the wrapped list, raises no ListChanged per item; ResetBindings
            // then raises a single reset for bound controls.
            shown.ForEach(Items.Add);
            ResetBindings();
        }

        protected override bool SupportsSortingCore { get { return true; } }
        protected override bool IsSortedCore { get { return sortProperty != null; } }
        protected override PropertyDescriptor SortPropertyCore { get { return sortProperty; } }
        protected override ListSortDirection SortDirectionCore { get { return sortDirection; } }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            sortProperty = prop;
            sortDirection = direction;
            Refresh();
        }

        protected override void RemoveSortCore()
        {
            sortProperty = null;
            Refresh();
        }

        public bool SupportsFiltering { get { return true; } }
        public bool SupportsAdvancedSorting { get { return false; } }
        public ListSortDescriptionCollection SortDescriptions { get { return null; } }

        public void ApplySort(ListSortDescriptionCollection sorts)
        {
            throw new NotSupportedException();
        }
    }
}
