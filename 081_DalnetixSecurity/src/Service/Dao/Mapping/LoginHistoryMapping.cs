/*
 * Maps login history rows to dbo.T9113_LOGINHISTORY, recording success and the user/app link they
 * belong to.
 */
using Dalnetix.Core.Dao;
using System.Linq;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Security.Service.Dao.Mapping
{
    public class LoginHistoryMapping : BaseMap< Domain.LoginHistory>
    {
        public LoginHistoryMapping( ) : base( 9113u, Cluster.VersionId_1, true, true )
        {
          Table( "`T9113_LOGINHISTORY`" );
          Schema( "dbo" );
          Map( x => x.Success , "SUCCESSFUL_9113" );
          // Fetch.Join loads the UserAppInstance in the same SQL query as the history row.
          References( x => x.UserAppInstance ).Class( typeof( Domain.UserAppInstance ) ).Column( "ID_9112_USERAPPINSTANCE").Fetch.Join();
        }
    }
}
