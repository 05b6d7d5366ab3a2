/*
 * Sorting, paging and date-validity filters for lists, sequences and LINQ queries. Sort turns a
 * dotted member path into a key selector. On IQueryable the key selector stays an expression tree,
 * so the query provider can translate it. On lists and sequences it is compiled to a delegate and
 * run in memory. The date filters treat missing bounds as open and compare bounds inclusively, so
 * ranges that only touch at an endpoint still match.
 */
using System.Linq.Expressions;

namespace Dalnetix.Core.Dao;

using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;

public static class LinqExtensions
{
    /// <summary>
    /// Returns a new sorted list and leaves the input list unchanged. If the column is empty, or
    /// the direction is neither Ascending nor Depending on neither case matching, the same list
    /// instance is returned.
    /// </summary>
    public static List<T> Sort<T>(this List<T> data, string sortColumn, SortDirection sortDirection)
    {
        if (!string.IsNullOrEmpty(sortColumn))
        {
            var param = Expression.Parameter(typeof(T), typeof(T).Name);
            Expression prop = param;
            // A path such as "Customer.Name" builds the expression Customer.Name on the element. A
            // member name that does not exist makes PropertyOrField throw an ArgumentException.
            foreach (var nested in sortColumn.Split('.'))
            {
                prop = Expression.PropertyOrField(prop, nested);
            }
            // The key is converted to object so that value-type keys fit Func<T, object>, which
            // boxes them.
            Func<T, object> keySelector = Expression.Lambda<Func<T, object>>(Expression.Convert(prop, typeof(object)), param).Compile();
            switch (sortDirection)
            {
                case SortDirection.Ascending:
                    data = data.OrderBy(keySelector).ToList();
                    break;
                case SortDirection.Descending:
                    data = data.OrderByDescending(keySelector).ToList();
                    break;
            }
        }
        return data;
    }

    /// <summary>
    /// Sorting is deferred: OrderBy runs only when the result is enumerated.
    /// </summary>
    public static IEnumerable<T> Sort<T>(this IEnumerable<T> data, string sortColumn, SortDirection sortDirection)
    {
        if (!string.IsNullOrEmpty(sortColumn))
        {
            var param = Expression.Parameter(typeof(T), typeof(T).Name);
            Expression prop = param;
            foreach (var nested in sortColumn.Split('.'))
            {
                prop = Expression.PropertyOrField(prop, nested);
            }
            Func<T, object> keySelector = Expression.Lambda<Func<T, object>>(Expression.Convert(prop, typeof(object)), param).Compile();
            switch (sortDirection)
            {
                case SortDirection.Ascending:
                    data = data.OrderBy(keySelector);
                    break;
                case SortDirection.Descending:
                    data = data.OrderByDescending(keySelector);
                    break;
            }
        }
        return data;
    }

    public static IQueryable<T> Sort<T>(this IQueryable<T> query, string sortColumn, SortDirection sortDirection)
    {
        if (!string.IsNullOrEmpty(sortColumn))
        {
            var param = Expression.Parameter(typeof(T), typeof(T).Name);
            Expression prop = param;
            foreach (var nested in sortColumn.Split('.'))
            {
                prop = Expression.PropertyOrField(prop, nested);
            }
            // The selector is not compiled here, so the query provider can turn the member path
            // into its own ordering.
            Expression<Func<T, object>> keySelector = Expression.Lambda<Func<T, object>>(Expression.Convert(prop, typeof(object)), param);
            switch (sortDirection)
            {
                case SortDirection.Ascending:
                    query = query.OrderBy(keySelector);
                    break;

                case SortDirection.Descending:
                    query = query.OrderByDescending(keySelector);
                    break;
            }
        }
        return query;
    }

    /// <summary>
    /// Page index is zero-based, so pageIndex 2 with pageSize 10 skips 20 rows and takes rows 21 to
    /// 30.
    /// </summary>
    public static IQueryable<T> GetPage<T>(this IQueryable<T> query, int pageIndex, int pageSize)
    {
        return query.Skip(pageIndex * pageSize).Take(pageSize);
    }

    public static IEnumerable<T> AreDateRangesIntersecting<T>(this IEnumerable<T> list, Func<T, DateTime?> from, Func<T, DateTime?> to, DateTime? validFrom, DateTime? validTo)
    {
        // A window with both ends open (null, MinValue or MaxValue) returns every element
        // unfiltered.
        if ((!validFrom.HasValue || validFrom.Value == DateTime.MinValue) && (!validTo.HasValue || validTo.Value == DateTime.MaxValue))
        {
            foreach (T r in list)
                yield return r;
            yield break;
        }

        foreach (T r in list)
        {
            // Compares with lifted operators, so a null record bound compares false and the record
            // is kept. For example, a record from 1 to 10 Jan against a window from 10 to 20 Jan
            // is kept, because 10 is not less than 10.
            if (validFrom.HasValue && to(r) < validFrom.Value)
                continue;
            if (validTo.HasValue && from(r) > validTo.Value)
                continue;
            yield return r;
        }
    }

    /// <summary>
    /// Same filter as the overload above, but it reads the bounds from each entity's own ValidFrom
    /// and ValidTo instead of from selector delegates.
    /// </summary>
    public static IEnumerable<T> AreDateRangesIntersecting<T>(this IEnumerable<T> list, DateTime? validFrom, DateTime? validTo) where T : BaseObject
    {
        if ((!validFrom.HasValue || validFrom.Value == DateTime.MinValue) && (!validTo.HasValue || validTo.Value == DateTime.MaxValue))
        {
            foreach (T r in list)
                yield return r;
            yield break;
        }

        foreach (T r in list)
        {
            if (validFrom.HasValue && r.ValidTo < validFrom.Value)
                continue;
            if (validTo.HasValue && r.ValidFrom > validTo.Value)
                continue;
            yield return r;
        }
    }

    /// <summary>
    /// Keeps the records whose own date falls within their own from and to bounds, with both ends
    /// inclusive.
    /// </summary>
    public static IEnumerable<T> IsDateValidInclusive<T>(this IEnumerable<T> list, Func<T, DateTime?> date,
                              Func<T, DateTime?> validFrom, Func<T, DateTime?> validTo)
    {
        foreach (T r in list)
        {
            DateTime? _date = date(r);
            // A record with no date is always dropped, while a missing from or to bound counts as
            // open.
            if (!_date.HasValue) continue;
            DateTime? _validFrom = validFrom(r);
            if (_validFrom.HasValue && _validFrom.Value > _date.Value) continue;
            DateTime? _validTo = validTo(r);
            if (_validTo.HasValue && _validTo.Value < _date.Value) continue;
            yield return r;
        }
    }

    /// <summary>
    /// True when the start bound is empty or lies on or before the date.
    /// </summary>
    public static bool IsFromOrEmpty(this DateTime? from, DateTime date)
    {
        // Equal values pass, so a start of 1 Mar checked against 1 Mar returns true.
        return !from.HasValue || from.Value <= date;
    }

    /// <summary>
    /// True when the end bound is empty or lies on or after the date.
    /// </summary>
    public static bool IsToOrEmpty(this DateTime? to, DateTime date)
    {
        return !to.HasValue || to.Value >= date;
    }
}
