/*
 * Sorts in-memory sequences by property paths given as text: it builds a member-access lambda with
 * expression trees, compiles it and hands it to LINQ ordering. The first Sort takes one dotted
 * path and one direction. The second takes several paths separated by semicolons, each with an
 * optional direction of its own, and chains them so the first is the primary key and the rest
 * break ties. Both return the input unchanged when the column text is null or empty, and ordering
 * runs only when the result is enumerated.
 */
using Dalnetix.Core.Dto;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace WebClient.Mobile.Helper;

public static class LinqExt
{
	/// <summary> Provides sorting based on the System.Linq.Expressions API
	/// <para>takes reference on 'produk' variable of 'IEnumerable&lt;Produk&gt;' type</para>
	/// and returns elements of 'produk' collection sorted by specified property.<para/>
	/// Example:
	/// <para>list = produkty.Sort("Name", SortDirection.Ascending).ToList(); </para>  returns properly sorted list
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="data"></param>sortColumn: property to sort by
	/// <param name="sortColumn"></param>
	/// <param name="sortDirection"></param>
	/// <returns></returns>
	public static IEnumerable<T> Sort<T>(this IEnumerable<T> data, string sortColumn, SortDirection sortDirection)
	{
		if (!String.IsNullOrEmpty(sortColumn))
		{
			var sortParam = Expression.Parameter(typeof(T), typeof(T).Name);
			Expression sortProperty = sortParam;

			// Each dot segment adds one member access, so "Owner.Name" becomes x.Owner.Name; an
			// unknown name makes PropertyOrField throw ArgumentException.
			foreach (var propName in sortColumn.Split('.'))
				sortProperty = Expression.PropertyOrField(sortProperty, propName);

			// Boxing to object lets one Func<T, object> serve any property type; OrderBy then uses
			// the default comparer, so the key values must be comparable at run time.
			var expr = Expression.Convert(sortProperty, typeof(object));
			var sortExpression = Expression.Lambda<Func<T, object>>(expr, sortParam).Compile();

			switch (sortDirection)
			{
				case SortDirection.Ascending:
					data = data.OrderBy(sortExpression);
					break;
				case SortDirection.Descending:
					data = data.OrderByDescending(sortExpression);
					break;
				// Any other direction value leaves the sequence in its input order.
				default:
					break;
			}
		}
		return data;
	}

	// sorting by multiple columns
	public static IEnumerable<T> Sort<T>(this IEnumerable<T> data, string sortColumn, SortDirection sortDirection, IComparer<string> stringcomparer)
	{
		if (!String.IsNullOrEmpty(sortColumn))
		{
			bool first = true;
			// For "$.Owner.Name|desc;Date" the prefix is dropped, the first column sorts by
			// Owner.Name descending, and Date follows as a ThenBy in the passed direction.
			sortColumn = sortColumn.Replace("$.", "");
			foreach (var column in sortColumn.Split(';'))
			{
				var cols = column.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries);

				string? columnSortDir = null;

				// A "|suffix" on the last segment sets the direction for that column only; "asc"
				// in any case gives ascending, and any other text gives descending.
				var lastCol = cols.Last().Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
				if (lastCol.Length > 1)
				{
					cols[cols.Length - 1] = lastCol[0];
					columnSortDir = lastCol[1];
				}

				var sortParam = Expression.Parameter(typeof(T), typeof(T).Name);
				Expression sortProperty = sortParam;

				foreach (var propName in cols)
					sortProperty = Expression.PropertyOrField(sortProperty, propName);

				var sortDir = sortDirection;
				if (!string.IsNullOrEmpty(columnSortDir))
					sortDir = "asc".Equals(columnSortDir, StringComparison.InvariantCultureIgnoreCase) ? SortDirection.Ascending : SortDirection.Descending;

				// String keys get their own typed lambda so the supplied comparer can order them;
				// keys of other types go through the boxed object path.
				if (sortProperty.Type == typeof(string))
				{
					var sortExpressionS = Expression.Lambda<Func<T, string?>>(Expression.Convert(sortProperty, typeof(string)), sortParam).Compile();
					switch (sortDir)
					{
						case SortDirection.Ascending:
							// The first column starts the ordering; later columns cast back to
							// IOrderedEnumerable to add ThenBy keys, which works because an
							// earlier pass has already replaced data with an ordered sequence.
							if (first)
								data = data.OrderBy(sortExpressionS, stringcomparer);
							else
								data = ((IOrderedEnumerable<T>)data).ThenBy(sortExpressionS, stringcomparer);
							break;
						case SortDirection.Descending:
							if (first)
								data = data.OrderByDescending(sortExpressionS, stringcomparer);
							else
								data = ((IOrderedEnumerable<T>)data).ThenByDescending(sortExpressionS, stringcomparer);
							break;
						default:
							break;
					}
				}
				else
				{
					var expr = Expression.Convert(sortProperty, typeof(object));
					var sortExpression = Expression.Lambda<Func<T, object>>(expr, sortParam).Compile();

					switch (sortDir)
					{
						case SortDirection.Ascending:
							if (first)
								data = data.OrderBy(sortExpression);
							else
								data = ((IOrderedEnumerable<T>)data).ThenBy(sortExpression);
							break;
						case SortDirection.Descending:
							if (first)
								data = data.OrderByDescending(sortExpression);
							else
								data = ((IOrderedEnumerable<T>)data).ThenByDescending(sortExpression);
							break;
						default:
							break;
					}
				}
				first = false;
			}
		}
		return data;
	}
}
