using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dao;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using NHibernate.Transform;
using Dalnetix.Core;
using Dalnetix.Core.Domain;


namespace Dalnetix.Contract.Dao.Hibernate
{
    /// <summary>
    /// Data Access Object class for CoGroupBox
    /// </summary>
    public class CoGroupBoxDao : HibernateDao<CoGroupBox>, ICoGroupBoxDao
    {
        /// <summary>
        /// The Contract Dao for getting a complete domain object
        /// </summary>
        public IContractDao ContractDao { get; set; }

        /// <summary>
        /// Gets the group box view model context for ContrqctDomain
        /// </summary>
        /// <param name="contractDomain">contractDomain for wich the context is build</param>
        /// <param name="roles">list of role ids</param>
        /// <returns></returns>
        public IList<CoGroupBoxFlatObject> GetCoGroupBoxForContractAndRigths(ContractDomain contractDomain, List<Guid> roles)
        {
            // The contract is reloaded by Id, so only the Id of contractDomain is used here.
            var contract = ContractDao.Find(contractDomain.Id, false);

            // When no contract is found, all three ids pass on as null and the named query
            // receives null parameters.
            return GetCoGroupBoxForContractAndRigths(contract?.Id, contract?.State.Id, contract?.Type.Id, roles);
        }

        /// <summary>
        /// Gets the group box view model context
        /// </summary>
        /// <param name="contract">contract id w nehich the context is being built</param>
        /// <param name="coState">state of contract</param>
        /// <param name="coType">type of contract</param>
        /// <param name="roles">list of role ids</param>
        /// <returns></returns>
        public IList<CoGroupBoxFlatObject> GetCoGroupBoxForContractAndRigths(Guid? contract, Guid? coState, Guid? coType, List<Guid> roles)
        {
            // Roles are sent as one string joined with ';', for example two roles become "a;b".
            // The named query has to split it the same way, and an empty list sends an empty
            // string.
            var query = DoGetSession(true).GetNamedQuery(@"ListCoGroupBoxForStateAndRights")
                .SetParameter("contract", contract)
                .SetParameter("roles", string.Join(";", roles))
                .SetParameter("costate", coState)
                .SetParameter("cotype", coType)
                .SetResultTransformer(new Transoformer());

            // Each row goes through Transoformer, so every element is a CoGroupBoxFlatObject built
            // from column aliases.
            var list = query.List<CoGroupBoxFlatObject>();

            return list;
        }

        /// <summary>
        /// A record passes when the date falls within ValidFrom..ValidTo inclusive, and a missing
        /// bound is open. For example, ValidFrom on the 1st and no ValidTo keeps any date from the
        /// 1st onward.
        /// </summary>
        private IList<T> ValidityFilter<T>(IList<T> query, DateTime? date = null) where T : BaseObject
        {
            // Both the given date and the default of today are reduced to midnight and converted
            // with ToUtcDate before comparing.
            date = date.HasValue ? date.Value.Date.ToUtcDate() : DateTime.Today.ToUtcDate();

            return query.Where(e =>
            {
                if (e.ValidFrom.HasValue && !(e.ValidFrom <= date))
                    return false;
                if (e.ValidTo.HasValue && !(e.ValidTo >= date))
                    return false;
                return true;
            }).ToList();
        }

        /// <summary>
        /// This maps the named query's columns by alias name, so renaming a column alias in the
        /// query silently leaves that property at its default.
        /// </summary>
        class Transoformer : IResultTransformer
        {
            /// <summary>
            /// Transform the list just.
            /// </summary>
            /// <param name="collection">The distinct collection of tuples</param>
            /// <returns>The list transformed.</returns>
            /// <seealso cref="NHibernate.Transform.IResultTransformer.TransformList"/>
            public IList TransformList(IList collection) => collection;

            /// <summary>
            /// We need to build the target object from aliased properties (since the object doesn't
            /// match the fields 1-to-1)
            /// </summary>
            /// <param name="tuple">the row being converted, array of values</param>
            /// <param name="aliases">
            /// The aliases names of the particular projection properties (aka, column names).
            /// </param>
            /// <returns>
            /// The resulting CoGroupBoxFlatObject object.
            /// </returns>
            public object TransformTuple(object[] tuple, string[] aliases)
            {                
                // One flat object is built per result row, and aliases not listed below are
                // ignored.
                CoGroupBoxFlatObject objects = new CoGroupBoxFlatObject();
                //
                //  Iterate aliases
                //
                for (int i = 0; i < aliases.Length; i++)
                    switch (aliases[i])
                    {
                        case "ID_3113":
                            // Guid.Parse throws on a null or malformed value, so this column must
                            // always be filled.
                            objects.Id_GroupBoxVisibility = Guid.Parse(tuple[i].ToString());
                            break;
                        case "ENABLEEDIT_3113":
                            // bool.Parse takes only "True" or "False" text, so a numeric 1 or 0
                            // from the database would throw.
                            objects.Editable_GroupBoxVisibility = bool.Parse(tuple[i].ToString());
                            break;
                        case "ROW_3113":
                            // int.Parse goes through ToString, so a null value throws here.
                            objects.Row_GroupBoxVisibility = int.Parse(tuple[i].ToString());
                            break;
                        case "ID_3112":
                            objects.Id_GroupBox = Guid.Parse(tuple[i].ToString());
                            break;
                        case "KEY_3112":
                            objects.Key_GroupBox = tuple[i].ToString();
                            break;
                        case "NAME_3112":
                            objects.Name_GroupBox = tuple[i].ToString();
                            break;
                        case "ID_3116":
                            objects.Id_FieldGroupBox = Guid.Parse(tuple[i].ToString());
                            break;
                        case "ID_3108":
                            objects.Id_Field = Guid.Parse(tuple[i].ToString());
                            break;
                        case "ID_0096_ROLE":
                            objects.Id_Role = Guid.Parse(tuple[i].ToString());
                            break;
                        case "SORDER_3116":
                            objects.Sorder_FieldGroupBox = int.Parse(tuple[i].ToString());
                            break;
                        case "ID_3111":
                            // Only this column may be null; it maps to a null Id_CoValue instead
                            // of throwing.
                            objects.Id_CoValue = tuple[i] == null ? null : Guid.Parse(tuple[i].ToString());
                            break;

                    }
                return objects;
            }
        }

    }
}
