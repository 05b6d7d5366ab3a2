/*
 * Represents a street with a name and a zip code, whose setters raise change notifications. Clone
 * returns a new Street built by the copy constructor, which copies Id, Name and ZipCode.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
	public class Street : BaseObject, ICloneable
	{
		public Street() { }
		public Street(Guid id)
		{
			this.Id = id;
		}
        public Street(Street street)
        {
            // The copy constructor rejects null with ArgumentNullException instead of leaving the
            // new street empty.
            if (street == null)
            {
                throw new ArgumentNullException("street");
            }
            this.Id = street.Id;
            this.Name = street.Name;
            this.ZipCode = street.ZipCode;
        }
		private string _name;
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				RaisePropertyChanged("Name");
			}
		}
        private string _zipCode;
        public string ZipCode
        {
            get { return _zipCode; }
            set
            {
                _zipCode = value;
                RaisePropertyChanged("ZipCode");
            }
        }

        public object Clone()
        {
            return new Street(this);
        }
    }
}
