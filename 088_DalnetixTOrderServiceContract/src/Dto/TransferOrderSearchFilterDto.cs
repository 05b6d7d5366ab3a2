/*
 * Describes a transfer order search by date range, owners, states, distributors, templates,
 * products and load switches, on top of the address tag filter it extends. OwnerId is a view onto
 * the first entry of Owners rather than a value of its own, so Owners must exist before OwnerId is
 * read or set. TypedClone makes a shallow copy.
 */
#region

using Dalnetix.Common.Service.Contract.Dto;
using PRIVONOR.Core.Support;
using System;
using System.Collections.Generic;

#endregion

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class TransferOrderSearchFilterDto : AddressTagFilterDto, ICloneable<TransferOrderSearchFilterDto>
    {
        /// <summary>
        /// Creates empty Owners and States lists; every other list stays null.
        /// </summary>
        public TransferOrderSearchFilterDto()
        {
            Owners = new List<Guid>();
            States = new List<Guid>();
        }

        /// <summary>
        /// Sets a one-day range with both bounds equal to date and makes owner the first entry in
        /// Owners. States is not created on this path, so it stays null.
        /// </summary>
        public TransferOrderSearchFilterDto(DateTime? date, Guid owner)
        {
            Owners = new List<Guid>();
            DateFrom = date;
            DateTo = date;
            OwnerId = owner;
        }

        public Guid? TargetId { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; } 
        public Guid? OwnerId
        {
            // Returns Owners[0], or null when the list is empty.
            get
            {
                if (Owners.Count > 0)
                {
                    return Owners[0];
                }
                else
                {
                    return null;
                }
            }
            // A null value changes nothing and does not clear Owners. Otherwise the first entry is
            // replaced, or added when the list is empty. For example, with Owners [A, B], setting
            // C gives [C, B].
            set
            {
                if (value != null)
                {
                    if (Owners.Count == 0)
                    {
                        Owners.Add(value.Value);
                    }
                    else
                    {
                        Owners[0] = value.Value;
                    }
                }
            }
        }

        public bool? Subordinate { get; set; }
        public Guid? StateId { get; set; }
        public List<Guid> States { get; set; }

        public Guid? DistributorId { get; set; }
        
        public string DistributorOrderNumber { get; set; }
        public string OrderNumber { get; set; }
        public bool IsActive { get; set; }
        
        public Guid? ParentId { get; set; }
        public bool ParentsOnly { get; set; }
        public bool LoadItems { get; set; }

        public bool LoadPromoted { get; set; }
        
        public bool LoadSpecialOffers { get; set; }
        public List<Guid> Distributors { get; set; }
        public List<Guid> Templates { get; set; }
        public List<Guid> Owners { get; set; }
        public List<Guid> Subordinates { get; set; }
        public List<Guid> Products { get; set; }

        /// <summary>
        /// MemberwiseClone copies only references, so the clone shares Owners, States and every
        /// other list with this filter, and an item added to one list shows up in both.
        /// </summary>
        public TransferOrderSearchFilterDto TypedClone()
        {
            return (TransferOrderSearchFilterDto)MemberwiseClone();
        }

        public List<Guid> OrderIds { get; set; }
    }
}
