/*
 * Maps SysInfo key/value rows to dbo.T0099_SYSINFO with four plain columns and no references; the
 * base call passes 0 and false where most sibling mappings pass a Cluster value and true.
 */
namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;
    
    public class SysInfoMapping : BaseMap<SysInfo> 
    {
        public SysInfoMapping() : base(99, 0, false, true) 
        {
            this.Table("`T0099_SYSINFO`");
            this.Schema("dbo");
            this.Map(x => x.Data).Column("DATA_0099");
            this.Map(x => x.Description).Column("DESCR_0099");
            this.Map(x => x.Key).Column("KEY_0099");
            this.Map(x => x.Value).Column("VALUE_0099");
        }
    }
}
