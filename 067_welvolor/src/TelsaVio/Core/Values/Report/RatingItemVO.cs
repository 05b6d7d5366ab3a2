/*
 * Holds one line of a rating: the owning rating's id, a month number, a frequency and five float
 * thresholds, Limit1 to Limit5. No value is checked here, so neither the month range nor the order
 * of the limits is enforced. RatingVO rewrites RatingId whenever that rating's Id or Items list is
 * assigned.
 */
using System;
using welvolor.dalnetix.Core.Values.SearchObjects;

namespace TelsaVio.Core.Values.Report
{
    public class RatingItemVO : BaseVO
    {
        /// <summary>
        /// Starts as Guid.Empty until an owning RatingVO stamps its Id here.
        /// </summary>
        private Guid _ratingId = Guid.Empty;
        private int _month;
        private int _frequency;
        /// <summary>
        /// All five limits start at 0 until a caller sets them.
        /// </summary>
        private float _limit5;
        private float _limit4;
        private float _limit3;
        private float _limit2;
        private float _limit1;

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
        
        public int Month 
        { 
            get
            {
                return _month;
            }
            set
            {
                _month = value;
            }
        }
        
        public int Frequency 
        { 
            get
            {
                return _frequency;
            }
            set
            {
                _frequency = value;
            }
        }
        
        public float Limit5 
        { 
            get
            {
                return _limit5;
            }
            set
            {
                _limit5 = value;
            }
        }

        public float Limit4 
        { 
            get
            {
                return _limit4;
            }
            set
            {
                _limit4 = value;
            }
        }

        public float Limit3 
        { 
            get
            {
                return _limit3;
            }
            set
            {
                _limit3 = value;
            }
        }

        public float Limit2 
        { 
            get
            {
                return _limit2;
            }
            set
            {
                _limit2 = value;
            }
        }

        public float Limit1 
        { 
            get
            {
                return _limit1;
            }
            set
            {
                _limit1 = value;
            }
        }
    }
}
