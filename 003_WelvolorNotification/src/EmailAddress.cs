/*
 * Holds one email address with an optional display name, and offers factories, copying, value
 * equality over name and address, and display text in the usual Name <Address> form.
 */
using System;

namespace Welvolor.Notification
{
    public class EmailAddress
    {
        /// <summary>
        /// Address-only form: Name stays null and the flag is set, so ToString returns just the
        /// address.
        /// </summary>
        public static EmailAddress Create(String address)
        {
            return new EmailAddress { Address = address, IsAddressOnly = true };
        }

        public static EmailAddress Create(String name, String address)
        {
            return new EmailAddress { Address = address, Name = name, IsAddressOnly = false, ExternalId = null };
        }

        public bool IsAddressOnly { get; set; } = true;

        public String? Name { get; set; }

        public String? Address { get; set; }

        public String? ExternalId { get; set; }

        public virtual EmailAddress Clone()
        {
            return new EmailAddress
            {
                IsAddressOnly = IsAddressOnly,
                Name = Name,
                Address = Address,
            };
        }

        /// <summary>
        /// Equality needs the exact same runtime type and compares Name and Address ordinally, with
        /// null matching only null; IsAddressOnly and ExternalId are ignored.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj == null || !this.GetType().Equals(obj.GetType()))
            {
                return false;
            }
            else
            {
                var address = (EmailAddress)obj;
                Boolean areEqual = true;
                if (Name != null)
                {
                    areEqual &= Name.Equals(address.Name);
                }
                else
                {
                    areEqual &= (address.Name == null);
                }
                if (Address != null)
                {
                    areEqual &= Address.Equals(address.Address);
                }
                else
                {
                    areEqual &= (address.Address == null);
                }
                return areEqual;
            }
        }

        public override int GetHashCode()
        {
            // The lifted sum is null when either part is null, so any instance with no Name hashes
            // to 0; equal instances still get equal hashes.
            return Address?.GetHashCode() + Name?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            if (Name != null)
            {
                return Name + " <" + Address + ">";
            }
            else
            {
                return Address ?? String.Empty;
            }
        }
    }
}
