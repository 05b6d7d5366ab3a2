/*
 * Address type whose group is always Addresses; it tests its TypeKey case-insensitively, by
 * upper-casing it, against "INSTADDR" for business addresses and "POST_PLACE" for mail addresses.
 */
using System;

namespace TelsaVio.Core.Values
{
    [Serializable]
    public class AddressTypeVO : TypeVO {
        public AddressTypeVO() { }

        public AddressTypeVO(Guid pId)
          : base(pId) {
        }

        public override TypeGroup Group {
            get {
                return TypeGroup.Addresses;
            }
        }

        public bool IsBusinessAddress {
            get { return TypeKey.ToUpper().Equals("INSTADDR"); }
        }

        public bool IsMailAddress {
            get { return TypeKey.ToUpper().Equals("POST_PLACE"); }
        }
    }
}
