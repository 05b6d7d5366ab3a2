/*
 * Holds one sales upload record and forwards its list, type lookup and save calls to the shared
 * SalesUploadDO.Instance; the nullable fields stay null until they are set or loaded.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Communication.Messages;


namespace Seltevan.dalnetix.Communication.Synchronization {

    public class SalesUploadBO {

        public int? Id { get; set; }
        public Guid? PeriodId { get; set; }
        public DateTime UploadDate { get; set; }
        public DateTime? GenerateDate { get; set; }
        public SalesUploadStatus UploadStatus { get; set; }
        public string ErrorMessage { get; set; }
        public string UploadUser { get; set; }
        public Guid? GeounitId { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }


        public static List<SalesUploadBO> findByType(SalesUploadStatus status) => SalesUploadDO.Instance.findByType(status);
        public static List<SalesUploadBO> list() => SalesUploadDO.Instance.list();
        /// <summary>
        /// Passes the object itself, so the fields it carries at call time, Id included, are what
        /// the data object receives.
        /// </summary>
        public void save() => SalesUploadDO.Instance.Save(this);
    }
}
