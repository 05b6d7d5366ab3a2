/*
 * City with a notifying Name; the backing field name is public, so writing it directly raises no
 * notification.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    public class City : BaseObject
    {
        public string name = null;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        public City()
        {
        }
    }
}
