/*
 * Maps UserDetail rows in dbo.T0094_USERDETAIL, each owned by a User through ID_0090_OWNER, the
 * column UserMapping uses as the key of its inverse Details bag.
 */
namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;
    
    public class UserDetailMapping : BaseMap<UserDetail> 
    {
        public UserDetailMapping() : base(94, Cluster.VersionId_2, true, true) 
        {
            this.Table("`T0094_USERDETAIL`");
            this.Schema("dbo");
            this.Map(x => x.CardNumber).Column("CARDNUMBER_0094");
            this.Map(x => x.CarNumberPlate).Column("CARNUMBERPLATE_0094");
            this.Map(x => x.PersonalNo).Column("PERSONALNUMBER_0094");
            // Same custom UTC type that User's validity dates use.
            this.Map(x => x.StartDate).Column("STARTDATE_0094").CustomType<UtcDateTimeTypeWithConversion>();
            this.Map(x => x.PhotoId).Column("ID_0006_PHOTO");
            // Join fetch loads the owning user in the same SQL as the detail row.
            this.References<User>(x => x.User).Class(typeof(User)).Column("ID_0090_OWNER").Fetch.Join();
        }
    }
}
