/*
 * A user with login, linked person, profile values, certification and assistance dates, assessment
 * and results texts, and contact data. AbsoluteWebSiteAddress derives a full address from WebSite.
 */
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class UserWithDetailDto : ObjectWithIdDto
    {
        public string Login { get; set; }
        
        public PersonSimpleDto Person { get; set; }

        public List<UP.UpValueDto> Profiles { get; set; }

        public List<DateTime> Certification { get; set; }
        public List<DateTime> Assistance { get; set; }
        public string Assessment { get; set; }
        public string Results { get; set; }

        public string WebSite { get; set; }
        public string AbsoluteWebSiteAddress
        {
            get
            {
                if (string.IsNullOrWhiteSpace(WebSite))
                {
                    return string.Empty;
                }

                if (WebSite.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
                    WebSite.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    return WebSite;
                }
                return string.Format("http://{0}", WebSite);
            }
        
        }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }

    }
}
