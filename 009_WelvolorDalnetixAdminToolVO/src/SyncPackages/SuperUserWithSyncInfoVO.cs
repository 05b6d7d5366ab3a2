/*
 * Carries one super user with summary sync figures for their client: login, name, client id, when
 * the client was added, its last synchronization, its last generated package, and how many
 * packages are waiting. It is serializable and has no base type. Each property is a plain get and
 * set over a private field, and nothing is validated or derived.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.SyncPackages
{
    [Serializable()]
    public class SuperUserWithSyncInfoVO
    {
        public SuperUserWithSyncInfoVO()
        {
        }


        //Name
        private String _userLogin = "";
    //Name
    public String UserLogin
    {
           set
           {
                  _userLogin = value;
           }
           get
           {
                  return _userLogin;
           }
    }

        //Name
        private String _userName = "";
    //Name
    public String UserName
    {
           set
           {
                  _userName = value;
           }
           get
           {
                  return _userName;
           }
    }

        //Id
        private Nullable<Guid> _clientId = null;
    //Id
    public Nullable<Guid> ClientId
    {
           set
           {
                  _clientId = value;
           }
           get
           {
                  return _clientId;
           }
    }

        private Nullable<DateTime> _clientAddDate = null;
    public Nullable<DateTime> ClientAddDate
    {
           set
           {
                  _clientAddDate = value;
           }
           get
           {
                  return _clientAddDate;
           }
    }

        private Nullable<DateTime> _clientLastSync = null;
    public Nullable<DateTime> ClientLastSynchronization
    {
           set
           {
                  _clientLastSync = value;
           }
           get
           {
                  return _clientLastSync;
           }
    }

        private Nullable<DateTime> _clientLastPkgGenerated = null;
    public Nullable<DateTime> ClientLastPackageGenerated
    {
           set
           {
                  _clientLastPkgGenerated = value;
           }
           get
           {
                  return _clientLastPkgGenerated;
           }
    }

        private Nullable<int> _clientWaitingPackages = null;
    public Nullable<int> ClientWaitingPackages
    {
           set
           {
                  _clientWaitingPackages = value;
           }
           get
           {
                  return _clientWaitingPackages;
           }
    }
    }
}
