/*
 * Maps user/app instance links to dbo.T9112_USERAPPINSTANCE, holding the user id, an enabled
 * status and the app instance.
 */
using Dalnetix.Core.Dao;
using System.Linq;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Security.Service.Dao.Mapping
{
    public class UserAppInstanceMapping : BaseMap< Domain.UserAppInstance>
    {
        public UserAppInstanceMapping( ) : base( 9112u, Cluster.VersionId_1, true, true )
        {
          Table( "`T9112_USERAPPINSTANCE`" );
          Schema( "dbo" );
          Map( x => x.UserId , "ID_0090_USER" );
          // Enabled is stored in STATUS_9112. This is the column UserAppInstanceDao requires to be
          // greater than zero.
          Map( x => x.Enabled , "STATUS_9112" );
          References( x => x.AppInstance ).Class( typeof( Domain.AppInstance ) ).Column( "ID_9110_APPINSTANCE").Fetch.Join();
        }
    }
}
