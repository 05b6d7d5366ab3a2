/*
 * Holds the rating of an org unit together with an untyped ArrayList of RatingItemVO entries.
 * Setting Id or Items copies this object's Id into every item's RatingId.
 */
using System;
using welvolor.dalnetix.Core.Values.SearchObjects;

namespace TelsaVio.Core.Values.Report
{
    public class RatingVO : BaseVO
    {
        private Guid _ratingId = Guid.Empty;
        private Guid _orgunitId = Guid.Empty;
        private System.Collections.ArrayList _items = new System.Collections.ArrayList();

        /// <summary>
        /// The setter writes base.Id and then stamps the same value into each item. Because this
        /// property hides the base member, assigning Id through a BaseVO-typed reference runs only
        /// the base setter and skips that stamping. Any element in _items that is not a
        /// RatingItemVO makes the foreach throw InvalidCastException.
        /// </summary>
        public Guid Id
        {
            get
            {
                return base.Id;
            }
            set
            {
                base.Id = value;
                foreach (RatingItemVO i in _items)
                {
                    i.RatingId = value;
                }
            }
        }
        
        /// <summary>
        /// A value separate from Id. Items receive Id, not this property.
        /// </summary>
        public Guid RatingId 
        { 
            get
            {
                return _ratingId;
            }
            set
            {
                _ratingId = value;
            }
        }
        
        public Guid OrgunitId 
        { 
            get
            {
                return _orgunitId;
            }
            set
            {
                _orgunitId = value;
            }
        }

        /// <summary>
        /// Assigning a list stamps the current Id into each item. Items added later with Add keep
        /// their own RatingId until Id is set again. Assigning null stores it and then throws in
        /// the foreach.
        /// </summary>
        public System.Collections.ArrayList Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                foreach (RatingItemVO i in _items)
                {
                    i.RatingId = this.Id;
                }
            }
        }
    }
}
