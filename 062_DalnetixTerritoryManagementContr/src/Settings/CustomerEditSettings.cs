/*
 * Holds boolean switches, each false unless set, that control which customer phone, email,
 * address, zip, city, Ico and Dic fields may be edited and whether contact hours are shown.
 */
namespace Dalnetix.TerritoryManagement.Contract.Settings
{
    public class CustomerEditSettings
    {
        public bool AllowEditPhoneWork1 { get; set; }

        public bool AllowEditPhoneCell { get; set; }

        public bool AllowEditEmailWork { get; set; }

        public bool AllowEditEmailHome { get; set; }

        public bool AllowEditAddressLine1 { get; set; }

        public bool AllowEditZip { get; set; }

        public bool AllowEditCity { get; set; }

        public bool ShowContactHours { get; set; }

        public bool AllowEditIco { get; set; }

        public bool AllowEditDic { get; set; }
    }
}
