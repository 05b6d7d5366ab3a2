/*
 * Maps password policy settings onto one row of a dbo table, each setting to its own column, and
 * loads the policy's character groups as a bag together with the policy. The collection is not
 * inverse, so NHibernate writes ID_0198_POLICY on the child rows from the policy's side when it
 * saves the collection.
 */
namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;
    using FluentNHibernate.Mapping;

    /// <summary>
    /// Mapping of the PasswordPolicy business object
    /// </summary>
    public class PasswordPolicyMapping : BaseMap<PasswordPolicy>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordPolicyMapping"/> class.
        /// </summary>
        public PasswordPolicyMapping() : base(198, Cluster.VersionId_1, false)
        {
            // The backticks make NHibernate quote the name. Its number and each column suffix
            // repeat the 198 given to the base constructor.
            this.Table("`T0198_PASSWORDPOLICY`");            
            this.Schema("dbo");
            this.LazyLoad();

            // Fields
            this.Map(x => x.ExpirePwd, "EXPIREPWD_0198");
            this.Map(x => x.MaxPwdAge, "MAXPWDAGE_0198");
            this.Map(x => x.WarnExpiry, "WARNEXPIRY_0198");
            this.Map(x => x.AdvWarnExpiry, "ADVWARNEXPIRY_0198");
            this.Map(x => x.MustChangePwd, "MUSTCHANGEPWD_0198");
            this.Map(x => x.UseHistory, "USEHISTORY_0198");
            this.Map(x => x.PwdHistoryMaxCount, "PWDHISTORYMAXCOUNT_0198");
            this.Map(x => x.UseComplexRules, "USECOMPLEXRULES_0198");
            this.Map(x => x.LockOnUnsuccessLogin, "LOCKONUNSUCCESSLOGIN_0198");
            this.Map(x => x.MaxLoginAttempts, "MAXLOGINATTEMPTS_0198");
            this.Map(x => x.TimeBeforeUnlock, "TIMEBEFOREUNLOCK_0198");



            // Sets
            this.HasMany(x => x.CharGroups).KeyColumn("ID_0198_POLICY").AsBag().Not.LazyLoad();
        }

        #endregion

    }
}
