/*
 * Holds one audit record and saves it or loads it through the AuditDO singleton. Before a save, it
 * looks up the application, section, action, application instance and status keys in their static
 * lists. It passes the resulting type objects to the data object together with the values. The
 * static members forward row syncs and script checks straight to the data object.
 */
using System.Threading.Tasks;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Objects.StaticLists;

namespace welvolor.dalnetix.Core.Objects
{
    public class AuditBO : IBusinessObject
    {
        public AuditBO() { Values = new AuditVO(); }
        /// <summary>
        /// A null audit falls back to a fresh AuditVO, so Values is not null right after
        /// construction.
        /// </summary>
        public AuditBO(AuditVO audit) { Values = audit ?? new AuditVO(); }

        public AuditVO Values { get; set; }
        public IValueObject ValuesVO { get { return Values; } }

        public bool IsNew { get { return Values.IsNew; } }
        public bool IsLoaded { get { return Values.IsLoaded; } }
        /// <summary>
        /// Returns false for a new record, since there is nothing to load. If the record is already
        /// loaded it returns true, and otherwise it reports whether Find succeeded.
        /// </summary>
        public bool ensureLoaded()
        {
            if (Values.IsNew) return false;
            return Values.IsLoaded || Find();
        }

        /// <summary>
        /// Saves the record without its items.
        /// </summary>
        public async Task<bool> SaveAsync(UserVO changeUser) { return await SaveAsync(false, changeUser).ConfigureAwait(false); }
        public async Task<bool> SaveAsync(bool saveItems, UserVO changeUser)
        {
            // Each key is resolved through its static list before the save, so the data object
            // gets the type objects as well as the raw keys.
            var applicationType = DramerexTypeSL<ApplicationTypeVO, DramerexTypeSL<ApplicationTypeVO>>.Instance.GetItemByKey(Values.Application);
            var sectionType = DramerexTypeSL<SectionTypeVO, DramerexTypeSL<SectionTypeVO>>.Instance.GetItemByKey(Values.Section);
            var actionType = DramerexTypeSL<ActionTypeVO, DramerexTypeSL<ActionTypeVO>>.Instance.GetItemByKey(Values.Action);
            var applicationInstanceType = DramerexTypeSL<ApplicationInstanceTypeVO, DramerexTypeSL<ApplicationInstanceTypeVO>>.Instance.GetItemByKey(Values.ApplicationInstance);
            var auditStatusType = DramerexTypeSL<AuditStatusTypeVO, DramerexTypeSL<AuditStatusTypeVO>>.Instance.GetItemByKey(Values.Status);

            return await AuditDO.Instance.SaveAsync(Values, saveItems, changeUser,
                applicationType, sectionType, actionType, applicationInstanceType, auditStatusType).ConfigureAwait(false);
        }

        /// <summary>
        /// This is the blocking version of SaveAsync, with the same five lookups done in the same
        /// order.
        /// </summary>
        public bool Save(bool saveItems, UserVO changeUser)
        {
            var applicationType = DramerexTypeSL<ApplicationTypeVO, DramerexTypeSL<ApplicationTypeVO>>.Instance.GetItemByKey(Values.Application);
            var sectionType = DramerexTypeSL<SectionTypeVO, DramerexTypeSL<SectionTypeVO>>.Instance.GetItemByKey(Values.Section);
            var actionType = DramerexTypeSL<ActionTypeVO, DramerexTypeSL<ActionTypeVO>>.Instance.GetItemByKey(Values.Action);
            var applicationInstanceType = DramerexTypeSL<ApplicationInstanceTypeVO, DramerexTypeSL<ApplicationInstanceTypeVO>>.Instance.GetItemByKey(Values.ApplicationInstance);
            var auditStatusType = DramerexTypeSL<AuditStatusTypeVO, DramerexTypeSL<AuditStatusTypeVO>>.Instance.GetItemByKey(Values.Status);

            return AuditDO.Instance.Save(Values, saveItems, changeUser,
                applicationType, sectionType, actionType, applicationInstanceType, auditStatusType);
        }

        /// <summary>
        /// Fills Values from storage and reports whether the record was found.
        /// </summary>
        public bool Find() { return AuditDO.Instance.Find(Values); }
        public void LoadItems() { AuditDO.Instance.LoadItems(Values); }

        /// <summary>
        /// Forwards one data row straight to the data object. No business object is built for it.
        /// </summary>
        public static bool SaveSync(System.Data.DataRow row) { return AuditDO.Instance.SaveSync(row); }

        /// <summary>
        /// The two CheckScript overloads differ in their inputs: one takes a schema-check flag, the
        /// other a list of required columns. CheckScriptWResult returns the data object's
        /// ScriptResult instead of a plain bool.
        /// </summary>
        public static bool CheckScript(bool pCheckSchema, string script) { return AuditDO.Instance.CheckScript(pCheckSchema, script); }
        public static bool CheckScript(string script, string[] requiredColumns) { return AuditDO.Instance.CheckScript(script, requiredColumns); }
        public static AuditDO.ScriptResult CheckScriptWResult(string script, string[] requiredColumns) { return AuditDO.Instance.CheckScriptWResult(script, requiredColumns); }
    }
}
