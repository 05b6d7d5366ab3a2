/*
 * After a base export that exported rows with no error message, fills in missing ICO values on
 * institutions. It gets a map from VDL to ICO for the period and drops every VDL already held by
 * an institution with a non-empty ICO. It then loads each remaining institution by VDL and saves
 * it under a fixed login name. Any exception in this step is logged and swallowed, so the export
 * result is still returned.
 */
using PRIVONOR.Configuration;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Dalnetix.Common.Domain;
using Period = Welvolor.SalesDataProcessor.Domain.Period;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using NHibernate;
using NHibernate.Linq;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Welvolor.SalesDataProcessor.Service
{
    public class SdpInstitutionIcoExporter : SdpBaseExporter
    {
        private readonly ISessionFactory _sessionFactory;
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<SdpInstitutionIcoExporter>();

        public SdpInstitutionIcoExporter(CommonDao commonDao, ReportFileDao reportFileDao)
           : base(commonDao, reportFileDao)
        {
            // The session factory is taken from the service locator when the exporter is
            // constructed and is reused for each export.
            _sessionFactory = ServiceLocator.Locator.Get<ISessionFactory>("NHibernateSessionFactory");
        }

        public override async Task<ExportResult> ExportSales(Period period = null, bool keepCurrentData = false, CancellationToken cancellationToken = default)
        {
            var result = await base.ExportSales(period, keepCurrentData, cancellationToken);
            if (result.RowsExported > 0 && String.IsNullOrEmpty(result.ErrorMessage))
            {
                // The ICO update is awaited but never throws, because UpdateInstitutionIco catches
                // its own exceptions.
                await UpdateInstitutionIco(period.DateFrom, period.DateTo);
            }
            return result;
        }

        private async Task UpdateInstitutionIco(DateTime from, DateTime to)
        {
            try
            {
                var uniqueIcos = await CommonDao.GetUniqueIcoForVdls(from, to);
                if (!uniqueIcos.Any())
                {
                    return;
                }
                var vdls = uniqueIcos.Keys.ToList();
                using (var session = _sessionFactory.OpenStatelessSession())
                {
                    // Builds a list of VDLs from institutions filtered by AddActiveFlag that
                    // already have a non-empty ICO.
                    var vdlsWithIco = await session.Query<Institution>().AddActiveFlag().Where(i => i.Ico != null && i.Ico != "" && i.Vdl != null).Select(i => i.Vdl.Value).ToListAsync();
                    // Removes those VDLs from the candidates, so existing ICO values are never
                    // overwritten.
                    vdls.RemoveAll(vdlsWithIco.Contains);
                }
                var user = new UserVO { LoginName = "sdp_ico_exporter" };
                foreach (var vdl in vdls)
                {
                    var institutionBo = new InstitutionBO();
                    institutionBo.Values.VDL = vdl;
                    // VDLs for which findByVDL finds no institution are skipped.
                    if (institutionBo.findByVDL())
                    {
                        // The VDL came from uniqueIcos.Keys, so the indexer finds it.
                        var ico = uniqueIcos[vdl];
                        institutionBo.Values.Ico = ico;
                        institutionBo.save(user);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to process unique ICOs");
            }
        }
    }
}
