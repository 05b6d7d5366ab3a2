/*
 * Named type with a notifying Name and a plain Key. Institution.Validate requires its Name, and
 * Clone copies only Id and Name, leaving the copy's Key null.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    public class DramerexType : BaseObject
    {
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

        public string Key { get; set; }

        public DramerexType()
        {
        }

        public DramerexType Clone()
        {
            return new DramerexType {Id = Id, Name = Name};
        }
    }
}
