/*
 * Maps app instances to dbo.T9110_APPINSTANCE with bundle id, device tag and their detail rows.
 */
using Dalnetix.Core.Dao;
using System.Linq;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Security.Service.Dao.Mapping
{
    public class AppInstanceMapping : BaseMap< Domain.AppInstance>
    {
        public AppInstanceMapping( ) : base( 9110u, Cluster.VersionId_1, true, true )
        {
          Table( "`T9110_APPINSTANCE`" );
          Schema( "dbo" );
          Map( x => x.BundleId , "BUNDLEID_9110" );
          Map( x => x.DeviceTag , "DEVICETAG_9110" );

          // Inverse leaves the foreign key to the detail's own AppInstance reference. The details
          // are loaded by a separate select into a bag, which keeps no order.
          this.HasMany( x => x.Details ).KeyColumn( "ID_9110_APPINSTANCE" ).Inverse().Fetch.Select().AsBag();
        }
    }
}
