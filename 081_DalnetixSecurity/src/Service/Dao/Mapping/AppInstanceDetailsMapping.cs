/*
 * Maps app instance details to dbo.T9111_APPINSTANCEDETAILS as key/value rows that each point to
 * their owning app instance.
 */
using Dalnetix.Core.Dao;
using System.Linq;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Security.Service.Dao.Mapping
{
    public class AppInstanceDetailsMapping : BaseMap< Domain.AppInstanceDetails>
    {
        public AppInstanceDetailsMapping( ) : base( 9111u, Cluster.VersionId_1, true, true )
        {
          Table( "`T9111_APPINSTANCEDETAILS`" );
          Schema( "dbo" );
          Map( x => x.Key , "KEY_9111" );
          Map( x => x.Value , "VALUE_9111" );
          // Fetch.Select loads the owning AppInstance with a separate query and not a join. This
          // column is the foreign key that AppInstance.Details is keyed on.
          References( x => x.AppInstance ).Class( typeof( Domain.AppInstance ) ).Column( "ID_9110_APPINSTANCE").Fetch.Select();
        }
    }
}
