/*
 * Type value object in the ReportType group. Its ReportType property turns the inherited TypeKey
 * string into a ReportTypes value. The value is derived again on each read and is marked to be
 * skipped by both the XML and the JSON serializer.
 */
using System;
using TelsaVio.Core.Values;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace welvolor.dalnetix.Core.Values.Report
{
    [Serializable]
    public class ReportTypeVO : TypeVO
    {
        #region Constructors
        public ReportTypeVO()
        { }
        public ReportTypeVO(Guid pId)
        { Id = pId; }
        #endregion Constructors

        public override TypeGroup Group
        {
            get { return TypeGroup.ReportType;}
        }


        [XmlIgnore]
        [JsonIgnore]
        public ReportTypes ReportType 
        {
            get
            {
                // Matching is exact and case-sensitive; a null key or any other string, such as
                // "rt_aspx_page", falls through to Unknown.
                switch (TypeKey)
                {
                    case "RT_ASPX_PAGE":
                        return ReportTypes.Aspx;
                    case "RT_REP_SERVICES":
                        return ReportTypes.Paginated;
                    case "RT_SPECIAL_REPORT":
                        return ReportTypes.Special;
                    case "RT_LOCAL_RS":
                        return ReportTypes.Local;
                    case "RT_LOCAL_HTML":
                        return ReportTypes.Html;
                    case "RT_DASHBOARD_PAGE":
                        return ReportTypes.Dashboard;
                    case "RT_REP_MOBILEREPORT":
                        return ReportTypes.Mobile;
                    
                }
                return ReportTypes.Unknown;
            }
        }
    }
}
