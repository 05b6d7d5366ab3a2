/*
 * Builds SQL WHERE-clause text that filters sales-data rows (alias sd) by a discount's distributor
 * and institution criteria. The public method keeps the discount's DistributorInstitutions entries
 * that carry at least one criterion, turns each into a parenthesised group and ORs the groups.
 * GetDateBoundaries supplies the date-range pieces for code validity periods. When no entry
 * qualifies, a fallback condition string is returned instead. Nothing is stored between calls; the
 * caller splices the returned string into a larger query.
 */
using Dalnetix.GrossToNet.Contract.Dto;
using System;
using System.Linq;
using System.Text;

namespace Dalnetix.GrossToNet.Dao
{
    public static class GrossToNetDaoHelper
    {
        #region private methods
        /// <summary>
        /// Returns an empty string when both bounds are null, so callers check for a bound before
        /// relying on the text; with only validTo set the result is "( searched &lt;=
        /// 'yyyy-MM-dd')", and with both bounds the two comparisons are joined by " and " inside
        /// one pair of parentheses.
        /// </summary>
        private static string GetDateBoundaries(string searched, DateTime? validFrom, DateTime? validTo)
        {
            return (validFrom.HasValue || validTo.HasValue ? "(" : "") +
                   (validFrom.HasValue ? $" {searched} >= '{validFrom.Value:yyyy-MM-dd}'" : "") +
                   ((validFrom.HasValue && validTo.HasValue) ? " and " : "") +
                   (validTo.HasValue ? $" {searched} <= '{validTo.Value:yyyy-MM-dd}'" : "") +
                   (validFrom.HasValue || validTo.HasValue ? ")" : "");
        }
        #endregion

        /// <summary>
        /// discount.DistributorInstitutions is enumerated directly and must not be null;
        /// chainProfileId is used as the dynamic-field item id when an entry has a DynFieldValue
        /// but no DynFieldId.
        /// </summary>
        public static string BuildDistributorInstitutionWhereCondition(G2NDiscountDto discount, Guid? chainProfileId)
        {
            // Entries that carry only dates or codes are dropped here, so they never produce a
            // group of their own.
            var distributorInstitutions = discount.DistributorInstitutions
                .Where(x => x.DistributorId.HasValue || !string.IsNullOrEmpty(x.DistributorInstitutionCode) ||
                            x.Institution != null || !string.IsNullOrEmpty(x.DynFieldValue)).ToList();

            var sbInstitutionWhere = new StringBuilder();
            if (distributorInstitutions.Any())
            {
                // The counter only decides the separator: the first group is preceded by a space,
                // and every later group is preceded by " or ".
                var institutionOrder = 0;
                foreach (var distributorInstitution in distributorInstitutions)
                {
                    // For an entry with only DistributorId and Institution set, the group reads "
                    // (" + "'<id>' = ISNULL(parentd.ID_5010, d.ID_5010) " + " and " + "  ID_0012 =
                    // '<inst>'" + " " plus any date pieces and any code-date block, then ")". The
                    // dynamic-field piece selects the newest VALUE_0064 dated on or before
                    // sd.DATE_5000 and tests whether it is in the '|'-separated DynFieldValue
                    // list. Single quotes in codes and values are doubled before they are
                    // embedded.
                    institutionOrder++;

                    // Each group ANDs its filled criteria; the " and " pieces are only emitted
                    // when both neighbours exist.
                    sbInstitutionWhere.Append(string.Concat(new[]
                    {
                        institutionOrder > 1 ? " or " : " ",
                        "(",
                        distributorInstitution.DistributorId != null
                            ? "'" + distributorInstitution.DistributorId + "' = ISNULL(parentd.ID_5010, d.ID_5010) "
                            : "",
                        distributorInstitution.DistributorId != null &&
                        (!string.IsNullOrEmpty(distributorInstitution.DistributorInstitutionCode) ||
                         distributorInstitution.Institution != null)
                            ? " and "
                            : " ",
                        !string.IsNullOrEmpty(distributorInstitution.DistributorInstitutionCode)
                            ? "sd.INFO1_5000 = '" + distributorInstitution.DistributorInstitutionCode.Replace("'", "''") + "'"
                            : "",
                        distributorInstitution.Institution != null
                            ? (!string.IsNullOrEmpty(distributorInstitution.DistributorInstitutionCode) ? " and " : "  ") + "ID_0012 = '" + distributorInstitution.Institution.Id + "'"
                            : "",
                        !string.IsNullOrEmpty(distributorInstitution.DynFieldValue) &&
                        (distributorInstitution.DynFieldId != null || chainProfileId != null) &&
                        (distributorInstitution.DistributorId != null ||
                         !string.IsNullOrEmpty(distributorInstitution.DistributorInstitutionCode) ||
                         distributorInstitution.Institution != null)
                            ? " and "
                            : " ",
                        (!string.IsNullOrEmpty(distributorInstitution.DynFieldValue) &&
                         (distributorInstitution.DynFieldId != null || chainProfileId != null))
                            ? " (select TOP(1) VALUE_0064 FROM vw_T0065_DFVALUEHISTORY hh JOIN vw_T0012_INSTITUTION ii ON ID_0012 = ID_0001_OWNER WHERE ii.VDL_0012 = sd.VDL_0012_INSTITUTION AND ID_0061_DFITEM = '" +
                              (distributorInstitution.DynFieldId ?? chainProfileId!.Value)+ "' AND CAST(hh.CHANGEDATE_0064 as date) <= sd.DATE_5000 order by hh.CHANGEDATE_0064 desc) IN ( SELECT value FROM STRING_SPLIT( '" +
                              distributorInstitution.DynFieldValue.Replace("'", "''") + "', '|'))"
                            : "",
                        distributorInstitution.ValidFrom.HasValue
                            ? $" and sd.DATE_5000 >= '{distributorInstitution.ValidFrom.Value:yyyy-MM-dd}'"
                            : "",
                        distributorInstitution.ValidTo.HasValue
                            ? $" and sd.DATE_5000 <= '{distributorInstitution.ValidTo.Value:yyyy-MM-dd}'"
                            : ""
                    }));
                    // No code-date block is added when any alternative code has neither bound,
                    // because that alternative admits every date. It is also skipped when CodeDto
                    // is null or has no bounds, even if some alternatives have bounds.
                    if ((distributorInstitution.AlternativeCodeDto != null &&
                         distributorInstitution.AlternativeCodeDto.Any(x =>
                              !x.ValidFrom.HasValue && !x.ValidTo.HasValue)) ||
                        (distributorInstitution.CodeDto?.ValidFrom == null && distributorInstitution.CodeDto?.ValidTo == null))
                    {
                        // do not insert
                    }
                    else
                    {
                        // This block is ANDed onto the group that is still open; its parentheses
                        // keep the ORed ranges below from binding to the rest of the group.
                        sbInstitutionWhere.Append("and (");
                        if (distributorInstitution.CodeDto?.ValidFrom != null ||
                            distributorInstitution.CodeDto?.ValidTo != null)
                        {
                            sbInstitutionWhere.Append(GetDateBoundaries("sd.DATE_5000", distributorInstitution.CodeDto?.ValidFrom,
                                distributorInstitution.CodeDto?.ValidTo));
                        }

                        // The check above guarantees that every alternative has at least one
                        // bound, so no operand in this join is empty.
                        if (distributorInstitution.AlternativeCodeDto?.Count > 0)
                        {
                            if (distributorInstitution.CodeDto?.ValidFrom != null ||
                                distributorInstitution.CodeDto?.ValidTo != null)
                            {
                                // " or " is emitted only after a CodeDto range has actually been
                                // written, which avoids a leading " or ".
                                sbInstitutionWhere.Append(" or ");
                            }

                            sbInstitutionWhere.Append(string.Join(" or ", distributorInstitution.AlternativeCodeDto.Select(x =>
                                GetDateBoundaries("sd.DATE_5000", x.ValidFrom, x.ValidTo))));
                        }

                        sbInstitutionWhere.Append(" ) ");
                    }

                    // Closes the "(" opened at the start of this entry's group in the Concat
                    // above.
                    sbInstitutionWhere.Append(")");
                }

                return sbInstitutionWhere.ToString();
            }
            else
            {
                // Collects the ids of entries that have an Institution but no DistributorId and no
                // code.
                var sbNoDistributorInstitutions = discount.DistributorInstitutions
                    .Where(x => x.DistributorId == null && string.IsNullOrEmpty(x.DistributorInstitutionCode) &&
                                x.Institution != null)
                    .Select(di => di.Institution!.Id.ToString()).ToList();
                if (sbNoDistributorInstitutions.Any())
                {
                    return "EXISTS ( select TOP(1) ID_0012 FROM vw_T0012_INSTITUTION ii WHERE ii.VDL_0012 = sd.VDL_0012_INSTITUTION AND ID_0012 in ('" +
                           string.Join("','", sbNoDistributorInstitutions) + "'))";
                }
                else
                {
                    // Returns an always-true condition so that a caller splicing the string after
                    // AND still gets valid SQL.
                    return "1=1";
                }
            }
        }
    }
}
