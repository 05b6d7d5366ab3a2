using System.Collections.Generic;
using System.Text;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Class responsible for caching member unique names and expressions. On basis of this class
    /// calculated members definitions are build into the mdx tree.
    /// </summary>
    public class MdxCalculatedMembersCache
    {
        /// <summary>
        /// Unique names are kept in insertion order without duplicates and are only used for
        /// membership checks, separately from the alias map below.
        /// </summary>
        IList<string> _registeredMembers = new List<string>();
        /// <summary>
        /// Keyed by query alias; the first expression registered for an alias wins and later ones
        /// for the same alias are ignored.
        /// </summary>
        IDictionary<string, string> _memberExpression = new Dictionary<string, string>();

        /// <summary>
        /// Gets textual representation of all calculated members with their expressions.
        /// </summary>
        /// <param name="calculatedMembersCache">Cache with calculated membe information. Cannot be null</param>
        public static string GetCalculatedMembers(MdxCalculatedMembersCache calculatedMembersCache)
        {
            var stringBuilder = new StringBuilder();
            // The output order is whatever order the dictionary enumerates, so it is not
            // guaranteed to match the order in which members were added.
            foreach(var kvp in calculatedMembersCache.GetMemberAliasExpressionPairs())
            {
                AddCalculatedMemberWithClause(stringBuilder, kvp.Key, kvp.Value);
            }
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// Adds calculated member to cache.
        /// </summary>
        /// <param name="uniqueName">Unique name of calculated member.</param>
        /// <param name="queryAlias">Query alias under which calculated member should be declared.</param>
        /// <param name="expression">Expression defining calculated member.</param>
        public virtual void AddMember(string uniqueName, string queryAlias, string expression)
        {
            // Adding the same member again is a no-op for both collections, so repeated extraction
            // from several areas never emits a duplicate MEMBER definition.
            if (!_registeredMembers.Contains(uniqueName))
            {
                _registeredMembers.Add(uniqueName);
            }
            if (!_memberExpression.ContainsKey(queryAlias))
            {
                _memberExpression.Add(queryAlias, expression);
            }
        }

        /// <summary>
        /// Gets pairs consisting of queries alias and related expression.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetMemberAliasExpressionPairs()
        {
            var enumerator = _memberExpression.GetEnumerator();
            while(enumerator.MoveNext())
            {
                yield return enumerator.Current;
            }
        }

        /// <summary>
        /// Checks if calculated member with given unique name exists in cache.
        /// </summary>
        /// <param name="uniqueName">Unique name of calculated member to verify.</param>
        public bool CheckCacheMember(string uniqueName)
        {
            return _registeredMembers.Contains(uniqueName);
        }

        #region Private methods

        static void AddCalculatedMemberWithClause(StringBuilder stringBuilder, string alias, string expression)
        {
            // Each definition becomes "MEMBER alias AS", then the expression on its own line; the
            // caller adds the WITH keyword once in front of all of them.
            stringBuilder.Append("MEMBER " + alias + " AS" + System.Environment.NewLine);
            stringBuilder.Append(expression);
            stringBuilder.Append(System.Environment.NewLine);
        }

        #endregion
    }
}
