/*
 * Named district with a plain Key; Address.Validate treats one without a Name as missing, and
 * Address.Clone copies its Id, Key and Name.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    public class District : BaseObject
    {
        private string _name = null;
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

        public District()
        {
        }
    }
}
