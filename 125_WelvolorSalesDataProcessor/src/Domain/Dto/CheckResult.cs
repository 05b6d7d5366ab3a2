using System;
using System.Collections.Generic;

namespace Welvolor.SalesDataProcessor.Domain.Dto
{
    /// <summary>
    /// Sales volume and count of one group (distributor, institution, locality, SUKL code) in the
    /// checked week and the weeks before.
    /// </summary>
    public class CheckResult
    {
        public string Distrib { get; set; }
        public string Institution { get; set; }
        public string Lok { get; set; }
        public int? Sukl { get; set; }
        public VolumeAndCount Result { get; set; }
        public List<VolumeAndCount> LastResults { get; set; }
    }
}
