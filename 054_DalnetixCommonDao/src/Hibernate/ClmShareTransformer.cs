/*
 * Turns NHibernate result rows into ClmShareDto objects. TransformTuple runs once per row and keys
 * each value by its column alias. TransformList then groups those dictionaries by the Id alias, so
 * that several joined rows of one share become one DTO, with the Vl* columns gathered into its
 * visited-link list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.SqlCommand;
using NHibernate.SqlTypes;
using NHibernate.Transform;
using NHibernate.Type;
using Welvolor.ExpressionTree;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class ClmShareTransformer : IResultTransformer
    {
        public Object TransformTuple(object[] tuple, string[] aliases)
        {
            // The ordinal comparer makes the lookups below case-sensitive. Aliases must match
            // these keys exactly, or the indexer throws KeyNotFoundException.
            var row = new Dictionary<string, object>(StringComparer.Ordinal);
            for (var i = 0; i < aliases.Length; i++)
            {
                row[aliases[i]] = tuple[i];
            }
            return row;
        }

        public IList TransformList(IList collection)
        {
            // The cast only succeeds for rows built by TransformTuple above.
            var rows = collection.Cast<Dictionary<string, object>>();
            // GroupBy keeps groups in order of first appearance, so the query's row order carries
            // into the result.
            return rows
                .GroupBy(r => (Guid)r["Id"])
                .Select(g =>
                {
                    // Share-level fields come from the first row only; their values in later rows
                    // of the same group are ignored.
                    var first = g.First();
                    // A null VisitCount becomes 0 through Convert.ToInt32. A null MediaShareTypeId
                    // gives Guid.Empty, and MSType falls back to 0 when the id is null or unknown
                    // to TryGetId. Visited links are read only if the VlUrl alias exists, and rows
                    // with a null VlUrl are skipped, so three rows with VlUrl a, b and null give
                    // two links.
                    return new ClmShareDto
                    {
                        Id = g.Key,
                        PresentationName = (string)first["PresentationName"],
                        PresentationId = (Guid)first["PresentationId"],
                        SharedByLogin = (string)first["SharedByLogin"],
                        SharedByUserId = (Guid)first["SharedByUserId"],
                        PersonName = (string)first["PersonName"],
                        PersonId = (Guid?)first["PersonId"],
                        InstitutionName = (string)first["InstitutionName"],
                        InstitutionId = (Guid?)first["InstitutionId"],
                        Email = (string)first["Email"],
                        Url = (string)first["Url"],
                        FirstVisitDate = (DateTime?)first["FirstVisitDate"],
                        LastVisitDate = (DateTime?)first["LastVisitDate"],
                        VisitCount = Convert.ToInt32(first["VisitCount"]),
                        ValidFrom = (DateTime?)first["ValidFrom"],
                        ValidTo = (DateTime?)first["ValidTo"],
                        MediaShareTypeId = first["MediaShareTypeId"] != null ? (Guid)first["MediaShareTypeId"] : Guid.Empty,
                        MSType = (MediaShareType)(first["MediaShareTypeId"] != null && MediaShareTypes.TryGetId((Guid)first["MediaShareTypeId"], out var msType) ? (int)msType : 0),
                        VisitedLinks = first.ContainsKey("VlUrl")
                            ? g.Where(r => r["VlUrl"] != null)
                              .Select(r => new ClmVisitedLinkDto
                              {
                                  Url = (string)r["VlUrl"],
                                  FirstVisitDate = (DateTime?)r["VlFirstVisitDate"],
                                  LastVisitDate = (DateTime?)r["VlLastVisitDate"],
                                  VisitCount = Convert.ToInt32(r["VlVisitCount"])
                              })
                              .ToList()
                            : new List<ClmVisitedLinkDto>()
                    };
                })
                .ToList();

        }
    }
}
