// Stand-in for the Syncfusion.EJ2.AspNet.Core package, which is not served here: only the
// members of Syncfusion.EJ2.Base that UserController calls, written from the JSON that the
// EJ2 grid's UrlAdaptor posts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Syncfusion.EJ2.Base
{
    /// <summary>
    /// Only paging, counts, sorting, filtering and search bind here; Syncfusion's
    /// DataManagerRequest also carries grouping, aggregates, selected fields and further settings,
    /// which this stub drops.
    /// </summary>
    public class DataManagerRequest
    {
        public int Skip { get; set; }
        public int Take { get; set; }
        public bool RequiresCounts { get; set; }
        public List<Sort> Sorted { get; set; }
        public List<WhereFilter> Where { get; set; }
        public List<SearchFilter> Search { get; set; }
    }

    public class Sort
    {
        public string Name { get; set; }
        public string Direction { get; set; }
    }

    public class SearchFilter
    {
        public List<string> Fields { get; set; }
        public string Key { get; set; }
        public string Operator { get; set; }
        public bool IgnoreCase { get; set; }
    }

    // A predicate: a field compared with a value, or (IsComplex) predicates joined by Condition.
    public class WhereFilter
    {
        public string Field { get; set; }
        public string Operator { get; set; }
        public object value { get; set; }
        public bool IgnoreCase { get; set; }
        public bool IsComplex { get; set; }
        public string Condition { get; set; }
        public List<WhereFilter> predicates { get; set; }
    }

    /// <summary>
    /// Only Key binds in this stub; Syncfusion's CRUDModel&lt;T&gt; also carries the posted Value
    /// of type T, Action, KeyColumn and the Added, Changed and Deleted lists.
    /// </summary>
    public class CRUDModel<T>
    {
        public object Key { get; set; }
    }

    public class DataOperations
    {
        public IEnumerable PerformSearching(IEnumerable dataSource, List<SearchFilter> searchFilters) =>
            dataSource.Cast<object>().Where(item => searchFilters.All(search =>
                search.Fields.Any(field => Compare(Value(item, field), search.Operator, search.Key, search.IgnoreCase)))).ToList();

        // The grid lists the sorts from the last one added to the first, which sorts first.
        public IEnumerable PerformSorting(IEnumerable dataSource, List<Sort> sorted)
        {
            IEnumerable<object> source = dataSource.Cast<object>();
            IOrderedEnumerable<object> items = null;
            foreach (Sort sort in Enumerable.Reverse(sorted))
            {
                Func<object, object> key = item => Value(item, sort.Name);
                bool descending = sort.Direction == "descending";
                items = items == null
                    ? (descending ? source.OrderByDescending(key) : source.OrderBy(key))
                    : (descending ? items.ThenByDescending(key) : items.ThenBy(key));
            }
            return items.ToList();
        }

        // The list's predicates all hold, or any of them where condition is "or".
        public IEnumerable PerformFiltering(IEnumerable dataSource, List<WhereFilter> whereFilter, string condition) =>
            dataSource.Cast<object>().Where(item => Holds(item, whereFilter, condition)).ToList();

        public IEnumerable PerformSkip(IEnumerable dataSource, int skip) => dataSource.Cast<object>().Skip(skip).ToList();

        public IEnumerable PerformTake(IEnumerable dataSource, int take) => dataSource.Cast<object>().Take(take).ToList();

        private static bool Holds(object item, List<WhereFilter> filters, string condition) =>
            condition == "or" ? filters.Any(filter => Holds(item, filter)) : filters.All(filter => Holds(item, filter));

        private static bool Holds(object item, WhereFilter filter) =>
            filter.IsComplex
                ? Holds(item, filter.predicates, filter.Condition)
                : Compare(Value(item, filter.Field), filter.Operator, filter.value, filter.IgnoreCase);

        private static object Value(object item, string field) => item.GetType().GetProperty(field)?.GetValue(item);

        private static bool Compare(object actual, string op, object expected, bool ignoreCase)
        {
            string text = Convert.ToString(actual, CultureInfo.InvariantCulture) ?? "";
            string key = Convert.ToString(expected, CultureInfo.InvariantCulture) ?? "";
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            switch (op)
            {
                case "contains": return text.Contains(key, comparison);
                case "startswith": return text.StartsWith(key, comparison);
                case "endswith": return text.EndsWith(key, comparison);
            }
            int order = actual is IComparable comparable && !(actual is string) && expected != null
                ? comparable.CompareTo(Convert.ChangeType(expected, actual.GetType(), CultureInfo.InvariantCulture))
                : string.Compare(text, key, comparison);
            switch (op)
            {
                case "notequal": return order != 0;
                case "greaterthan": return order > 0;
                case "greaterthanorequal": return order >= 0;
                case "lessthan": return order < 0;
                case "lessthanorequal": return order <= 0;
                default: return order == 0;
            }
        }
    }
}
