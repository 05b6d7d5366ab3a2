/*
 * Maps SalesData to dbo.T5000_SALESDATA as a read-only ClassMap, so NHibernate loads these rows
 * but does not update them.
 */
using Dalnetix.Common.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class SalesDataMapping : ClassMap<SalesData>
    {
        public SalesDataMapping()
        {
            Table("`T5000_SALESDATA`");
            Schema("dbo");
            // ReadOnly marks the class as immutable, so changes made to a loaded SalesData are not
            // flushed to the table.
            ReadOnly();
            Id(x => x.Id, "ID_5000"); 
            // Vdl, Sukl and PersonRc sit in columns named after other tables, yet they are plain
            // values, so reading sales rows loads no related entity.
            Map(x => x.Vdl, "VDL_0012_INSTITUTION"); 
            Map(x => x.Sukl, "SUKL_0600_PRODUCT"); 
            Map(x => x.Lok, "LOK_5000"); 
            Map(x => x.Count, "COUNT_5000"); 
            Map(x => x.Distrib, "DISTRIB_5000"); 
            Map(x => x.Volume, "VOLUME_5000"); 
            Map(x => x.Date, "DATE_5000"); 
            Map(x => x.Discount, "DISCOUNT_5000"); 
            Map(x => x.ProcessInfo, "PROCESS_INFO_5000"); 
            Map(x => x.DistributorVolume, "DISTRIB_VOLUME_5000"); 
            Map(x => x.Info1, "INFO1_5000"); 
            Map(x => x.Info2, "INFO2_5000"); 
            Map(x => x.Info3, "INFO3_5000"); 
            Map(x => x.Info4, "INFO4_5000"); 
            Map(x => x.Info5, "INFO5_5000"); 
            Map(x => x.PersonRc, "RC_0010_PERSON"); 
        }
    }
}
