using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Report
{
    /// <summary>
    /// Report Server 설정
    /// </summary>
    [Serializable]
    public class RSSettingVO : BaseVO
    {
        /// <summary>
        /// The user, password and domain fields hold encoded values only; nothing in this class
        /// encodes or decodes them.
        /// </summary>
        private string _name;
        private string _serverUrl;
        private string _userEncoded;
        private string _pwdEncoded;
        private string _domainEncoded;

        /// <summary>
        /// Default constructor
        /// </summary>
        public RSSettingVO()
        {
        }

        /// <summary>
        /// Constructor for a new record
        /// </summary>
        /// <param name="pId"></param>
        public RSSettingVO(Guid pId)
        {
            // Only the id is set; every other field stays null until assigned.
            Id = pId;
        }

        /// <summary>
        /// 항목 이름
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Report Server URL
        /// </summary>
        /// <example>http://localhost/reportserver</example>
        public string ServerUrl
        {
            get { return _serverUrl; }
            set { _serverUrl = value; }
        }

        /// <summary>
        /// 계정정보 (암호화됨)
        /// </summary>
        public string UserEncoded
        {
            get { return _userEncoded; }
            set { _userEncoded = value; }
        }

        /// <summary>
        /// 패스워드 (암호화됨)
        /// </summary>
        public string PwdEncoded
        {
            get { return _pwdEncoded; }
            set { _pwdEncoded = value; }
        }

        /// <summary>
        /// 도메인 (암호화됨)
        /// </summary>
        public string DomainEncoded
        {
            get { return _domainEncoded; }
            set { _domainEncoded = value; }
        }

        /// <summary>
        /// Unlike the other members this is an auto-property with no backing field.
        /// </summary>
        public string MobileReportProxyUrl { get; set; }
    }
}
