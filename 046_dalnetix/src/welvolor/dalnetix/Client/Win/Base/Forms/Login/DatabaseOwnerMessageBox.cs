/*
 * Names the choices a user can make on the database owner page and the three owner situations it
 * can show.
 */
using System.Windows;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login
{
    public enum DatabaseOwnerChoice { Ok, LoggedInUser, ImpersonatedUser, Cancel }

    public enum DatabaseOwnerKind { NotOwner, NotOwnerSuperUser, SetOwner }
}
