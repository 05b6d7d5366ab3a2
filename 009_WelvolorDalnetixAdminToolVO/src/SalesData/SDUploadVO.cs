using System;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.SalesData
{
    /// <summary>
    /// SDUploadVO
    /// </summary>
    [Serializable]
    public class SDUploadVO : BEVO
    {
        /// <summary>
        /// Idetity
        /// </summary>
        public int? Identity { get; set; }
        /// <summary>
        /// Period GUID from PP
        /// <remarks>PRO_PeriodId</remarks>
        /// </summary>
        public Guid? PeriodId { get; set; }
        /// <summary>
        /// Upload Date
        /// <remarks>UPL_UploadDate</remarks>
        /// </summary>
        public DateTime UploadDate { get; set; }
        /// <summary>
        /// Generate Date
        /// <remarks>UPL_GenerateDate</remarks>
        /// </summary>
        public DateTime? GenerateDate { get; set; }
        /// <summary>
        /// Upload Status
        /// <remarks>UPL_UploadStatus</remarks>
        /// </summary>
        public string UploadStatus { get; set; }
        /// <summary>
        /// Upload Error
        /// <remarks>UPL_ErrorMessage</remarks>
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Upload User
        /// <remarks>UPL_UploadUser</remarks>
        /// </summary>
        public string UploadUser { get; set; }
        /// <summary>
        /// GeoUnit GUID from Geounits
        /// <remarks>UPL_GeounitGuid</remarks>
        /// </summary>
        public Guid? GeounitId { get; set; }
        /// <summary>
        /// Date Range Start
        /// <remarks>UPL_DateFrom</remarks>
        /// </summary>
        public DateTime DateFrom { get; set; }
        /// <summary>
        /// Date Range End
        /// <remarks>UPL_DateTo</remarks>
        /// </summary>
        public DateTime DateTo { get; set; }

        /// <summary>
        /// Construktor
        /// </summary>
        public SDUploadVO()
        {
            // A new upload gets a fresh Id. Identity stays null until it is set.
            Id = Guid.NewGuid();
        }

        /// <summary>Clone</summary>
        /// <returns>Clone of the Object</returns>
        public override AtVO Clone(bool pCloneId)
        {
            // Id and Identity are copied only when pCloneId is set; otherwise the copy gets a fresh
            // Id and no Identity, so saving it inserts a new row. All other values are copied.
            return new SDUploadVO
            {
                Id = pCloneId ? this.Id : Guid.NewGuid(),
                Identity = pCloneId ? this.Identity : null,
                PeriodId = this.PeriodId,
                UploadDate = this.UploadDate,
                GenerateDate = this.GenerateDate,
                UploadStatus = this.UploadStatus,
                ErrorMessage = this.ErrorMessage,
                UploadUser = this.UploadUser,
                GeounitId = this.GeounitId,
                DateFrom = this.DateFrom,
                DateTo = this.DateTo
            };
        }
    }
}
