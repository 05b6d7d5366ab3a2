/*
 * Flat row describing a web report: name, group and ordering, URLs, report path, the UserEnc and
 * PwdEnc strings, and XML documents for attributes and description. With no base class or
 * constructor, references start null and Id and GroupId start as Guid.Empty.
 */
using System;
using System.Xml.Linq;

namespace Dalnetix.Common.Domain
{
    public class WebReportsResult
    {
        private const int Short = 100;

      
        public virtual Guid Id { get; set; }

        public virtual string Name { get; set; }
        public virtual string GroupName { get; set; }
        public virtual string MobileProxyUrl { get; set; }
        public virtual string TypeKey { get; set; }

        public virtual XDocument Attribs { get; set; }
        public virtual XDocument Description { get; set; } 

        public virtual string ServerUrl { get; set; }
        public virtual string UserEnc { get; set; }
        public virtual string PwdEnc { get; set; }
        
        public virtual string RsReportPath { get; set; }
        public virtual string Url { get; set; }


        public virtual Guid GroupId { get; set; }
        /// <summary>
        /// GroupOrder and ItemOrder are nullable, so a row may have no position in either.
        /// </summary>
        public virtual int? GroupOrder { get; set; }
        public virtual int? ItemOrder { get; set; }

    }
}
