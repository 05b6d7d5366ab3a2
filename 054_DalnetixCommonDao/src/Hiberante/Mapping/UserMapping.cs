/*
 * Maps User to dbo.T0090_USER: login, contact and password-hash columns, UTC-converted validity
 * dates, a join-fetched Person, a select-fetched CostCenter, and an inverse bag of UserDetail rows
 * keyed by ID_0090_OWNER.
 */
namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;
    
    public class UserMapping : BaseMap<User> 
    {
        public UserMapping() : base(90, Cluster.VersionId_1, true, true) 
        {
            this.Table("`T0090_USER`");
            this.Schema("dbo");
            this.Map(x => x.Email).Column("EMAIL_0090");
            this.Map(x => x.Login).Column("LOGIN_0090");
            this.Map(x => x.Name).Column("NAME_0090");
            this.Map(x => x.PasswordHash).Column("PWDHASH_0090");
            // The validity columns end in 0001, unlike the other columns of this table, which end
            // in 0090.
            this.Map(x => x.ValidFrom).Column("VALIDFROM_0001").CustomType<UtcDateTimeTypeWithConversion>();
            this.Map(x => x.ValidTo).Column("VALIDTO_0001").CustomType<UtcDateTimeTypeWithConversion>();
            this.Map(x => x.Phone).Column("PHONE_0090");
            this.References<Person>(x => x.Person).Class(typeof(Person)).Column("ID_0010_PERSON").Fetch.Join();
            this.References<CostCenter>(x => x.CostCenter).Class(typeof(CostCenter)).Column("ID_0700_COSTCENTER").Fetch.Select();
            // Inverse: UserDetailMapping's User reference writes ID_0090_OWNER, so adding a detail
            // to this bag alone does not set its owner.
            this.HasMany(x => x.Details).KeyColumn("ID_0090_OWNER").Inverse().Fetch.Select().AsBag();
        }
    }
}
