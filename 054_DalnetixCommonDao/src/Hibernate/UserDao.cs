/*
 * Reads users and the records tied to them, such as roles, groups, data owners and details,
 * through NHibernate. It mixes criteria queries, LINQ queries, named queries from the mappings and
 * one raw SQL statement. Each method builds its query on the session from DoGetSession and returns
 * the results without writing anything, and most run in a read-only transaction. Most user lookups
 * keep only rows whose Flag is Active. GetUsersByParameters builds an alias chain from user to
 * person, workplace, address and person type, and SearchFields names keyword-search paths through
 * those aliases.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Dao.Contract;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using NHibernate.Transform;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class UserDao : HibernateDao<User>, IUserDao
    {
        private const string ViewTenderDefinition = "Tenders.Tenders.View";

        /// <summary>
        /// Property paths searched by the keyword filter in GetUsersByParameters. The prefixes
        /// Person, GeoUnit, Address and PersonType are the alias names that method creates, so
        /// renaming an alias there breaks the matching path here.
        /// </summary>
        private static readonly string[] SearchFields =
        {
            "Login",
            "Person.FirstName",
            "Person.LastName",
            "Person.BirthDate",
            "Email",
            "Phone",
            "GeoUnit.Name",
            "Address.PrintName",
            "PersonType.Name"
        };

        [Transaction(ReadOnly = true)]
        public IList<User> GetUser(string login)
        {
            // The login is compared for equality, so wildcard characters have no special meaning.
            // Only active users are returned, possibly more than one.
            return DoGetSession()
                .CreateCriteria<User>()
                .Add(Restrictions.Eq(Projections.Property<User>(x => x.Login), login))
                .Add(Restrictions.Where<User>(x => x.Flag == ObjectState.Active))
                .List<User>();
        }

        [Transaction(ReadOnly = true)]
        public int GetUserCount()
        {
            // Returns the largest login that SQL Server's ISNUMERIC accepts, cast through money to
            // int, and logins it rejects count as 0. For logins "12", "7" and "abc" the result is
            // 12, not the number of users.
            IList<int?> result = DoGetSession().CreateSQLQuery("select MAX( CASE WHEN ISNUMERIC(LOGIN_0090) = 1 THEN CAST( CAST(LOGIN_0090 AS money) as int) ELSE 0 END ) from T0090_USER").List<int?>();
            // MAX over a table with no rows gives NULL, and that case and an empty list both end
            // up as 0.
            return result.Count > 0 && result[0].HasValue ? result[0].Value : 0;
        }

        [Transaction(ReadOnly = true)]
        public int GetCount()
        {
            // Counts every user row by Id, inactive ones included, since no Flag restriction is
            // added.
            return DoGetSession()
                .CreateCriteria<User>()
                .SetProjection(Projections.Count("Id"))
                .UniqueResult<int>();
        }
        [Transaction(ReadOnly = true)]
        public User GetUserByPersonId(Guid personId)
        {
            // Keeps active users of that person and returns the first or null. No ordering is set,
            // so if several match, the database decides which one comes back.
            return DoGetSession()
                .CreateCriteria<User>()
                .Add(Restrictions.Where<User>(x => x.Flag == ObjectState.Active && x.Person.Id == personId))
                .List<User>()
                .FirstOrDefault();
        }

        public IList<User> GetUserByEmail(string email)
        {
            // Applies the same active-flag and validity extensions that the criteria queries use.
            // It has no Transaction attribute, and since several users can share an email, it
            // returns a list.
            return DoGetSession().Query<User>()
                .AddActiveFlag()
                .AddValidityFilter()
                .Where(x => x.Email == email).ToList();
        }

        public User GetUserByPersonalNo(string personalNo)
        {
            // CreateCriteria("Details") adds an inner join to the user's details, so a user
            // without details is never found, and listing from the subcriteria still yields User
            // roots. If several details match, the same user can appear more than once, and
            // FirstOrDefault keeps the first row.
            return DoGetSession()
                .CreateCriteria<User>()
                .Add(Restrictions.Where<User>(x => x.Flag == ObjectState.Active))
                .CreateCriteria("Details")
                .Add(Restrictions.Where<UserDetail>(x => x.PersonalNo == personalNo))
                .List<User>().FirstOrDefault();
        }

        [Transaction(ReadOnly = true)]
        public IList<RoleDetail> GetRoles(Guid user)
        {
            // The parameter names set here must match the ones declared for the named query in the
            // mappings.
            return DoGetSession()
                    .GetNamedQuery("RolesForUser")
                    .SetParameter("id", user)
                    .List<RoleDetail>();
        }

        [Transaction(ReadOnly = true)]
        public IList<UserRoleList> GetUsersForRole(Guid role)
        {
            return DoGetSession()
                    .GetNamedQuery("UsersForRole")
                    .SetParameter("id", role)
                    .List<UserRoleList>();
        }

        [Transaction(ReadOnly = true)]
        public IList<Group> GetGroups(Guid user)
        {
            return DoGetSession()
                    .GetNamedQuery("GroupsForUser")
                    .SetParameter("id", user)
                    .List<Group>();
        }

        [Transaction(ReadOnly = true)]
        public IList<DataOwner> GetDataOwners(Guid roledefid, Guid ownerid, Guid watcherid, Guid? referencedid = null)
        {
            // referencedid is bound even when it is null, so the named query always receives all
            // four parameters.
            return DoGetSession()
                    .GetNamedQuery("DataOwners")
                    .SetParameter("roledefinitionid", roledefid)
                    .SetParameter("ownerid", ownerid)
                    .SetParameter("watcherid", watcherid)
                    .SetParameter("referencedid", referencedid)
                    .List<DataOwner>();
        }

        [Transaction(ReadOnly = true)]
        public IList<DataOwner> GetDataOwnersByRoleInstance(Guid roleid, Guid ownerid, Guid watcherid, Guid? referencedid = null)
        {
            return DoGetSession()
                    .GetNamedQuery("DataOwnersByRoleInstance")
                    .SetParameter("roleid", roleid)
                    .SetParameter("ownerid", ownerid)
                    .SetParameter("watcherid", watcherid)
                    .SetParameter("referencedid", referencedid)
                    .List<DataOwner>();
        }

        [Transaction(ReadOnly = true)]
        public IList<DataOwner> GetDataOwners(string roledef, Guid ownerid, Guid watcherid, Guid? referencedid = null)
        {
            // Matches the role definition by its name instead of its id. If List yields null, the
            // coalescing makes the result an empty list.
            return DoGetSession()
                .GetNamedQuery("DataOwnersWithDefinitionName")
                .SetParameter("roledefinition", roledef)
                .SetParameter("ownerid", ownerid)
                .SetParameter("watcherid", watcherid)
                .SetParameter("referencedid", referencedid)
                .List<DataOwner>() ?? new List<DataOwner>();
        }

        [Transaction(ReadOnly = true)]
        public IList<User> GetUsersForRoleFromDataOwners(IList<RoleDto> roles, Guid watchedId)
        {
            // Null or empty roles return an empty list without opening a query.
            if (roles == null || roles.Count == 0)
            {
                return new List<User>();
            }

            // Joins the role ids into one quoted, comma-separated string. For ids A and B, the
            // empty seed turns A into 'A', then B adds a comma and gives 'A','B'. The comma is
            // left out only while the accumulator is still empty.
            var rolesIdList = roles.Select(x => x.Id).Aggregate(string.Empty,
                (current, id) => current + $"{(current == string.Empty ? "" : ",")}'{id}'");

            // The whole id list is bound as one string value named rolesIdList, not as a parameter
            // list.
            return DoGetSession()
                .GetNamedQuery("DataOwnersListUsersForRole")
                .SetParameter("rolesIdList", rolesIdList)
                .SetParameter("watcherid", watchedId)
                .List<User>();
        }

        [Transaction(ReadOnly = true)]
        public PagedDataDto<User> GetUsersByParameters(Guid? userId, Guid? parishId, string search,
            Guid? addressTypeId, Guid? personTypeId, PagingInfoDto paging = null, SortingInfoDto sorting = null,
            List<string> personTypesList = null, DateTime? birthDate = null)
        {
            // Each CreateAlias below uses the default inner join. A user is therefore returned
            // only if it has a person, a workplace whose address is active and has a geo unit, and
            // a person type.
            var searchCriteria = DoGetSession().CreateCriteria<User>()
                .AddActiveFlag();

            //userperson
            searchCriteria.CreateAlias("Person", "Person");
            var criteriaPerson = searchCriteria.GetCriteriaByAlias("Person");

            //workplace
            criteriaPerson.CreateAlias("Workplaces", "Workplaces");
            var criteriaWorkplace = criteriaPerson.GetCriteriaByAlias("Workplaces");

            //address
            criteriaWorkplace.CreateAlias("Address", "Address");
            var criteriaAddress = criteriaWorkplace.GetCriteriaByAlias("Address");
            criteriaAddress.CreateAlias("GeoUnit", "GeoUnit");
            criteriaAddress.Add(Restrictions.Where<Address>(a => a.IsActive));

            // Each optional filter is added only when its argument is given, so a null means no
            // restriction and does not mean a match on null.
            if (userId != null)
            {
                searchCriteria.Add(Restrictions.Where<User>(x => x.Id == userId));
            }

            if (parishId != null)
            {
                criteriaAddress.Add(Restrictions.Where<Address>(a => a.GeoUnit.Id == parishId));
            }

            if (addressTypeId != null)
            {
                criteriaAddress.Add(Restrictions.Where<Address>(a => a.AddressType.Id == addressTypeId));
            }

            if (personTypeId != null)
            {
                criteriaPerson.Add(Restrictions.Where<Person>(p => p.PersonType.Id == personTypeId));
            }

            if (birthDate != null)
            {
                // Matches birthdays by month and day of BirthDate and ignores the year. A
                // birthDate with month 3 and day 15 keeps persons born on day 15 of month 3 in any
                // year.
                var monthProjection = Projections.SqlFunction("month",
                    NHibernateUtil.Int32,
                    Projections.Property("BirthDate"));

                criteriaPerson.Add(Restrictions.Eq(monthProjection, birthDate.Value.Month));

                var dayProjection = Projections.SqlFunction("day",
                    NHibernateUtil.Int32,
                    Projections.Property("BirthDate"));

                criteriaPerson.Add(Restrictions.Eq(dayProjection, birthDate.Value.Day));
            }

            // Each parsed keyword adds its own restriction over SearchFields, and restrictions on
            // one criteria are combined with AND, so every keyword must find a match. A null
            // keyword list leaves the search open.
            var keyWords = QueryHelper.ParseSearchText(search);

            if (keyWords != null)
            {
                foreach (var keyword in keyWords)
                {
                    searchCriteria.Add(QueryHelper.Like(SearchFields, keyword));
                }
            }

            // This alias is created whether or not personTypesList is given, because SearchFields
            // reaches PersonType.Name through it.
            criteriaPerson.CreateAlias("PersonType", "PersonType");
            var personType = criteriaPerson.GetCriteriaByAlias("PersonType");
            if (personTypesList != null)
            {
                // Keeps persons whose type Key is one of the listed values.
                personType.Add(Restrictions.In("Key", personTypesList.ToArray()));
            }

            // The join to workplaces can repeat a user once per matching row. The transformer
            // folds those rows back into distinct User roots after the rows are read.
            searchCriteria.SetResultTransformer(new DistinctRootEntityResultTransformer());
            var result = GetPagedData(paging, sorting, ref searchCriteria, ref searchCriteria);

            return result;
        }

        [Transaction(ReadOnly = true)]
        public IList<User> GetUsers(string groupName)
        {
            // Takes the first active group with exactly that name. If there is none, the result is
            // an empty list; otherwise the group's id goes to the UsersInGroup named query.
            var group = DoGetSession().Query<Group>().AddActiveFlag().FirstOrDefault(x => x.Name == groupName);
            if (group == null)
            {
                return new List<User>();
            }
            return GetUsers(group.Id);
        }

        [Transaction(ReadOnly = true)]
        public IList<User> GetUsers(Guid groupId)
        {
            return DoGetSession()
                    .GetNamedQuery("UsersInGroup")
                    .SetParameter("id", groupId)
                    .List<User>();
        }

        public IList<User> GetUsersByPersonType(Guid? personTypeId = null)
        {

            // Both the user and its person must pass the active-flag and validity filters, and the
            // Person alias is an inner join, so users without a person are left out.
            var criteria = DoGetSession().CreateCriteria<User>()
                .AddActiveFlag()
                .AddValidityFilter();

            criteria.CreateAlias("Person", "p");
            var personCriteria = criteria.GetCriteriaByAlias("p")
                .AddActiveFlag()
                .AddValidityFilter();

            // With no personTypeId, every user passing those filters is returned.
            if (personTypeId.HasValue)
            {
                // Compares the person's type reference with a DramerexType built from the given id.
                personCriteria.Add(Restrictions.Eq(Projections.Property("p.PersonType"), new DramerexType(personTypeId.Value)));
            }

            return criteria.List<User>();
        }
    }
}
