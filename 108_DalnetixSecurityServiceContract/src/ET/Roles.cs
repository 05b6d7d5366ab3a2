/*
 * An enumeration table of roles that uses Code as the lookup id and Key as the member key, while
 * its string indexer matches Name instead.
 */
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract.DTO;
using System.Linq;

namespace Dalnetix.Security.Service.Contract.ET
{
    public class Roles : ObjectWithIdEnumerationTable<Roles, RoleDto>
    {
        protected override string GetLookupId(RoleDto member) { return member.Code; }
        protected override string GetMemberKey(RoleDto member) { return member.Key; }

        public override RoleDto this[string pKey]
        {
            // SingleOrDefault returns null when no role has this name and throws when two roles
            // share it.
            get { return this.Data.SingleOrDefault(x => { return x.Name == pKey; }); }
        }
    }
    }
