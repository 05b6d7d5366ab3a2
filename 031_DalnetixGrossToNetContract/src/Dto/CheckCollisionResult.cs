/*
 * Represents one detected collision between discount items as a row that a view can bind to.
 * IsChecked raises the inherited property-change notification, so a change of selection can be
 * observed. The other properties are plain values: the source and victim item ids, the victim
 * discount, display names, chain and holding text, and the distributor-institution pairs involved.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class CheckCollisionResult : ObjectWithIdDto
    {
        private bool _isChecked;

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // This setter notifies on every assignment, even when the value has not changed.
                _isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        public Guid SourceDiscountItemId { get; set; }
        public Guid VictimDiscountItemId { get; set; }
        public Guid VictimDiscountId { get; set; }
        public string DiscountName { get; set; }
        public string ProductName { get; set; }
        public string DiscountTypeName { get; set; }
        public string DiscountTypeKey { get; set; }
        public List<DistInstCollision> DistributorInstitutionCollisions { get; set; }
        public string CollisionChain { get; set; }
        public string CollisionChain2 { get; set; }
        public string CollisionHolding { get; set; }
    }
}
