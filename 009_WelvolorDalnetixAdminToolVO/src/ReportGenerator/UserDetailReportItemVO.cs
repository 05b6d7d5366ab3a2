/*
 * A report row with one user's business unit, org unit, name, login, type, manager and three
 * identifying numbers, all held as strings. It adds only plain getters and setters to
 * ReportItemVO. Every value is stored as given, and unset fields read as null, with no
 * empty-string default.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    public class UserDetailReportItemVO : ReportItemVO
    {
        #region Variables
			
        private string bu;
        private string orgUnit;
        private string name;
        private string loginName;
        private string personType;
        private string manager;
        private string personalNumber;
        private string cardNumber;
        private string licenseNumber;
        #endregion

        #region Constructor
        public UserDetailReportItemVO()
        {
            
        }
        #endregion

        #region Properties
        public string BU
        {
            get { return bu; }
            set { bu = value; }
        }

        public string OrgUnit
        {
            get { return orgUnit; }
            set { orgUnit = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string LoginName
        {
            get { return loginName; }
            set { loginName = value; }
        }

        /// <summary>
        /// Type is stored in the personType field, so the property name and the field name differ.
        /// </summary>
        public string Type
        {
            get { return personType; }
            set { personType = value; }
        }

        public string Manager
        {
            get { return manager; }
            set { manager = value; }
        }

        public string PersonalNumber
        {
            get { return personalNumber; }
            set { personalNumber = value; }
        }

        public string CardNumber
        {
            get { return cardNumber; }
            set { cardNumber = value; }
        }

        public string LicenseNumber
        {
            get { return licenseNumber; }
            set { licenseNumber = value; }
        }

        #endregion
    }
}
