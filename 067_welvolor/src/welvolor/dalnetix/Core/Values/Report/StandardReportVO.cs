using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Report
{
    /// <summary>
    /// 보고서
    /// </summary>
    [Serializable]
    public class StandardReportVO : BaseVO
    {
        private RSSettingVO _rsSetting;
        private ReportTypeVO _type;
        private string _key;
        private string _name;
        private string _desc;
        private string _reportUrl;
        private string _rsReportPath;
        private FormatInfo _format;
        private DescriptionInfo _description;
        private string _mimeType;
        private string _data;
        private byte[] _zipData;
        private bool _isSubReport;

        /// <summary>
        /// 기본 생성자
        /// </summary>
        public StandardReportVO()
        {
            // Format and DescInfo start non-null so callers can set their members without a null
            // check.
            Format = new FormatInfo();
            DescInfo = new DescriptionInfo();
        }

        /// <summary>
        /// ID에 의한 지정 생성기
        /// </summary>
        /// <param name="pId"></param>
        public StandardReportVO( Guid pId) : this()
        {
            // Chaining to this() keeps Format and DescInfo initialised on this path too.
            Id = pId;
        }

        /// <summary>
        /// Report Server 설정
        /// </summary>
        public RSSettingVO RSSetting
        {
            get { return _rsSetting; }
            set { _rsSetting = value; }
        }

        /// <summary>
        /// 보고서 종류
        /// </summary>
        public ReportTypeVO Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// 보고서 코드
        /// </summary>
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// 보고서 이름
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// 설명
        /// </summary>
        public string Description
        {
            get { return _desc; }
            set { _desc = value; }
        }

        /// <summary>
        /// 보고서주소 (직접 입력)
        /// </summary>
        public string ReportUrl
        {
            get { return _reportUrl; }
            set { _reportUrl = value; }
        }

        /// <summary>
        /// 보고서주소 (Report Server 경로명)
        /// </summary>
        public string RSReportPath
        {
            get { return _rsReportPath; }
            set { _rsReportPath = value; }
        }

        /// <summary>
        /// XML로 저장된 Report Format 정보
        /// </summary>
        public string XmlFormat { get; set; }

        /// <summary>
        /// 기본 화면배율 값을 보관
        /// </summary>
        public string DefaultZoom { get; set; }

        /// <summary>
        /// 보고서 서식 정보
        /// </summary>
        [XmlIgnore]
        public FormatInfo Format
        {
            get { return _format; }
            set
            {
                // The dirty mark is updated from the old and new value before the field is
                // overwritten.
                UpdateDirty(_format, value);
                _format = value;
            }
        }

        /// <summary>
        /// 보고서 설명 정보
        /// </summary>
        public DescriptionInfo DescInfo
        {
            get { return _description; }
            set
            {
                UpdateDirty(_description, value);
                _description = value;
            }
        }

        /// <summary>
        /// Report Server 웹서비스에서 반환하는 mime_type 값 (Excel, HTML4.0 등)
        /// </summary>
        public string MimeType
        {
            get { return _mimeType; }
            set { _mimeType = value; }
        }

        /// <summary>
        /// Report Server 웹서비스에서 반환하는 바이너리화된 데이터
        /// </summary>
        public string Data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// Report Server 웹서비스에서 반환하는 바이너리화된 데이터를 Gzip 압축시킨 데이터
        /// </summary>
        public byte[] ZipData
        {
            get { return _zipData; }
            set { _zipData = value; }
        }

        /// <summary>
        /// 이 보고서가 하위보고서인가?
        /// </summary>
        public bool IsSubreport
        {
            get { return _isSubReport; }
            set { _isSubReport = value; }
        }

        /// <summary>
        /// 보고서 자동 갱신 시간(초단위)
        /// </summary>
        public int AutorefreshTime { get; set; }

        /// <summary>
        /// Report Server 웹서비스 요청을 위해 배율값을 URL 항목에 맞게 변환함
        /// </summary>
        /// <returns></returns>
        public string GetZoomForUrl()
        {
            // Null or empty DefaultZoom yields null, the same as an unrecognised value.
            if (string.IsNullOrEmpty(DefaultZoom))
            {
                return null;
            }

            string zoomForUrl;
            switch (DefaultZoom)
            {
                case "FULLPAGE": zoomForUrl = "Whole Page"; break;
                case "PAGEWIDTH": zoomForUrl = "Page Width"; break;
                case "PERCENT25": zoomForUrl = "25"; break;
                case "PERCENT50": zoomForUrl = "50"; break;
                case "PERCENT75": zoomForUrl = "75"; break;
                // 100 percent returns null, like the default case, so no zoom value is sent for
                // it.
                case "PERCENT100": zoomForUrl = null; break;
                case "PERCENT125": zoomForUrl = "125"; break;
                case "PERCENT150": zoomForUrl = "150"; break;
                case "PERCENT200": zoomForUrl = "200"; break;
                case "PERCENT300": zoomForUrl = "300"; break;
                case "PERCENT400": zoomForUrl = "400"; break;
                case "PERCENT500": zoomForUrl = "500"; break;
                // Any value not listed, including different letter case, falls through to null.
                default: zoomForUrl = null; break;
            }
            return zoomForUrl;
        }

        /// <summary>
        /// 보고서의 전체 주소를 생성함
        /// </summary>
        /// <returns></returns>
        public string BuildReportUrl()
        {
            string tempUrl;
            // The server form is used only when both RSSetting and RSReportPath are present;
            // otherwise ReportUrl is used unchanged.
            if (RSSetting != null && !string.IsNullOrEmpty(RSReportPath))
            {
                // Report Server 전체주소 생성
                tempUrl = RSSetting.ServerUrl;
                if (Type.ReportType == ReportTypes.Paginated
                    && !RSReportPath.StartsWith("/report/", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The segment is added only when the path does not already start with it,
                    // compared ignoring case, so it never appears twice.
                    tempUrl += "/report";
                }
                else if (Type.ReportType == ReportTypes.Mobile
                    && !RSReportPath.StartsWith("/mobilereport/", StringComparison.InvariantCultureIgnoreCase))
                {
                    tempUrl += "/mobilereport";
                }
                // RSReportPath is appended as is, so it is expected to start with "/".
                tempUrl += RSReportPath;
            }
            else
            {
                tempUrl = ReportUrl;
            }

            // tempUrl must be non-null here; a null ReportUrl on the fallback path makes
            // Regex.IsMatch throw. The regex also accepts "%3A" for the colon, so an
            // already-encoded flag is not added again.
            if (!System.Text.RegularExpressions.Regex.IsMatch(tempUrl, @"[?&]rs(?::|%3A)embed=true") && tempUrl.Contains("reports-vendor.example"))
            {
                // Uses "&" when a query string already exists, otherwise "?". For example "x?a=1"
                // becomes "x?a=1&rs:embed=true".
                tempUrl += (tempUrl.Contains("?") ? "&" : "?") + "rs:embed=true";
            }
            return tempUrl;
        }

        /// <summary>
        /// 보고서 속성 관리 정보
        /// </summary>
        [Serializable]
        public class FormatInfo
        {
            /// <summary>
            /// 밑줄화 여부
            /// </summary>
            public bool Underline { get; set; }

            /// <summary>
            /// 기울임 효과
            /// </summary>
            public bool Italic { get; set; }

            /// <summary>
            /// 진하게 여부
            /// </summary>
            public bool Bold { get; set; }

            /// <summary>
            /// 글씨색
            /// </summary>
            public Color ForeColor
            {
                get { return _foreColor; }
                set { _foreColor = value; }
            }

            /// <summary>
            /// ForeColor.ToArgb()의 값을 보관
            /// </summary>
            public int ForeColorArgb
            {
                // Color.Empty converts to 0 here, so an unset colour is stored as 0.
                get { return _foreColor.ToArgb(); }
                set
                {
                    _foreColor = Color.FromArgb(value);
                    // (A:0, R:0, G:0, B:0)은 "FromArgb"을 수행하여 나온 값이 아님
                    // ForeColor와 비교할 때 잘못된 값이 발생함
                    if (_foreColor.A == 0 && _foreColor.G == 0 && _foreColor.B == 0 && _foreColor.R == 0)
                    {
                        // Mapping 0 back to Color.Empty makes a stored 0 compare equal to an unset
                        // ForeColor, closing the round trip through ForeColorArgb.
                        _foreColor = Color.Empty;
                    }
                }
            }

            /// <summary>
            /// 배경색
            /// </summary>
            public Color BackColor
            {
                get { return _bgColor; }
                set { _bgColor = value; }
            }

            /// <summary>
            /// BackColor.ToArgb()의 값을 보관
            /// </summary>
            public int BackColorArgb
            {
                get { return _bgColor.ToArgb(); }
                set
                {
                    _bgColor = Color.FromArgb(value);
                    // (A:0, R:0, G:0, B:0)은 "FromArgb"을 수행하여 나온 값이 아님
                    // BackColor와 비교할 때 잘못된 값이 발생함
                    if (_bgColor.A == 0 && _bgColor.G == 0 && _bgColor.B == 0 && _bgColor.R == 0)
                    {
                        // Same mapping as ForeColorArgb, so BackColor round-trips through 0.
                        _bgColor = Color.Empty;
                    }
                }
            }

            /// <summary>
            /// 대표아이콘
            /// </summary>
            public byte[] Icon { get; set; }

            /// <summary>
            /// 대표아이콘에 사용된 Icon.MimeType 값
            /// </summary>
            public string IconMimeType { get; set; }

            /// <summary>
            /// Both colours start as Color.Empty, which the Argb properties store as 0.
            /// </summary>
            Color _foreColor = Color.Empty;
            Color _bgColor = Color.Empty;
            private int _fontSizeDiff;

            /// <summary>
            /// 글씨 크기 비율
            /// </summary>
            public int FontSizeDiff
            {
                get { return _fontSizeDiff; }
                set { _fontSizeDiff = value; }
            }
        }
        
        /// <summary>
        /// 보고서 언어에 맞춰진 설명과 비고
        /// </summary>
        public class DescriptionInfo
        {
            /// <summary>
            /// 보고서 설명 (Report Internationalized)
            /// </summary>
            [XmlIgnore]
            public Dictionary<System.Globalization.CultureInfo, string> Descriptions { get; set; }

            /// <summary>
            /// 보고서 설명 XML Dump 전용 Property (Report Internationalized)
            /// </summary>
            public string XMLTextDescriptions { get; set; }

            /// <summary>
            /// 보고서 비고 (Report Internationalized)
            /// </summary>
            [XmlIgnore]
            public Dictionary<System.Globalization.CultureInfo, string> Notes { get; set; }

            /// <summary>
            /// 보고서 비고 XML Dump 전용 Property (Report Internationalized)
            /// </summary>
            public string XMLTextNotes { get; set; }

            /// <summary>
            /// 도움말 파일 경로
            /// </summary>
            public string DocumentationPath { get; set; }

            /// <summary>
            /// Lookups prefer en-US and fall back to whichever entry comes first in the dictionary.
            /// </summary>
            private System.Globalization.CultureInfo defaultCulture = new System.Globalization.CultureInfo("en-US");

            /// <summary>
            /// 기본 생성자
            /// </summary>
            public DescriptionInfo()
            {
                Descriptions = new Dictionary<System.Globalization.CultureInfo, string>();
                Notes = new Dictionary<System.Globalization.CultureInfo, string>();
            }

            string GetDictDefault(Dictionary<System.Globalization.CultureInfo, string> dict, System.Globalization.CultureInfo def)
            {
                // Null or empty dictionaries give an empty string rather than null.
                if (dict == null || dict.Count == 0)
                    return String.Empty;

                if (dict.TryGetValue(def, out string rst))
                    return rst;
                else
                    return dict.Values.First();
            }

            string DefaultDescription
            {
                get { return GetDictDefault(Descriptions, defaultCulture); }
            }

            string DefaultNote
            {
                get { return GetDictDefault(Notes, defaultCulture); }
            }
        }
    }
}
