/*
 * An enumeration table of ordered key/name entries, keyed by Key, with two well-known members
 * looked up by fixed key strings through the table's ET instance.
 */
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Dto;

namespace Dalnetix.Security.Service.Contract.ET
{
    public class PasswordExpirationTypes : ObjectWithIdEnumerationTable<PasswordExpirationTypes, OrderedKeyNameDto>
    {
        protected override string GetMemberKey(OrderedKeyNameDto member) { return member.Key; }

        private static OrderedKeyNameDto _server;
        public static OrderedKeyNameDto Server { 
            get {
                // The entry is fetched on the first read and cached in a static field; if the
                // lookup gives null, the next read tries again.
                if (_server == null) { 
                    _server = PasswordExpirationTypes.ET["SERVERPASSWORDEXPIRY"];
                }
                return _server;
            }
        }
        private static OrderedKeyNameDto _local;
        public static OrderedKeyNameDto Local {
            get {
                if (_local == null){ 
                    _local = PasswordExpirationTypes.ET["EZENPASSWORDEXPIRY"];
                }
                return _local;
            }
        }
    }
}
