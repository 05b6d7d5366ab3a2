/*
 * Reads core reference data (positions, specializations, types and type groups, print templates,
 * geo units, persons, workplaces, addresses, type assignments and background photos) from
 * lower-level BO/DO classes, turns each entity into an admin-tool VO through CoreDataFactory and,
 * in many list methods, overlays pending changes through RequestObjectContainer or the instance's
 * ApplyChangesToList. Most public methods rethrow any failure as a BusinessException carrying the
 * original message and inner exception. ListTypes resolves a group id, filters the change overlay
 * by that group, merges in expense and income types from ExpenseDiaryBO and then sorts by Sorder.
 * ListPersons can join workplaces onto persons using four parallel tasks that share the person
 * list and coordinate per person through Monitor locks and a Loaded flag. FindDuplicitPersons
 * builds deferred filters over all persons that read a captured current row, then runs them once
 * per imported row and attaches each match as a child row.
 */
using System.Linq;

namespace Welvolor.Dalnetix.AdminTool.BLL.CoreData
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq.Expressions;
    using System.Text;

    using Welvolor.Dalnetix.AdminTool.BLHelper.Interface;
    using Welvolor.Dalnetix.AdminTool.BLL.ExpenseDiary;
    using Welvolor.Dalnetix.AdminTool.BLL.Factories;
    using Welvolor.Dalnetix.AdminTool.RPE;
    using Welvolor.Dalnetix.AdminTool.RPE.Providers;
    using Welvolor.Dalnetix.AdminTool.VO.Common;
    using Welvolor.Dalnetix.AdminTool.VO.CoreData;
    using Welvolor.Dalnetix.AdminTool.VO.DataImport;
    using Welvolor.Dalnetix.AdminTool.VO.GeoUnits;
    using Welvolor.Dalnetix.AdminTool.VO.Institutions;
    using Welvolor.Dalnetix.AdminTool.VO.UsrManager;

    using welvolor.dalnetix.Core.Objects;
    using welvolor.dalnetix.Data.Sql;

    using TelsaVio.Core.Objects;
    using TelsaVio.Data.Sql;

    using global::Dalnetix.Core;

    using Serilog;


    /// <summary>
    /// CoreDataBO
    /// </summary>
    public class CoreDataBO : BaseBO, ICoreDataBO
    {
        #region Fields

        /// <summary>
        /// The instance
        /// </summary>
        private static CoreDataBO instance;

        /// <summary>
        /// The logger
        /// </summary>
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<CoreDataBO>();

        #endregion

        #region Instance

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static CoreDataBO Instance => instance ??= new CoreDataBO();

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreDataBO"/> class.
        /// </summary>
        protected CoreDataBO()
        {
        }

        #endregion

        #region Positions

        /// <summary>
        /// Lists the positions.
        /// </summary>
        /// <param name="pApplyRPEData">if set to <c>true</c> [p apply RPE data].</param>
        /// <returns>List of positions</returns>
        public List<PositionVO> ListPositions(bool pApplyRPEData)
        {
            // Every exception is rethrown as BusinessException with the same message and the
            // original as inner exception, so callers of this class only need to handle that one
            // type; the same wrapping recurs in most public methods below.
            try
            {
                var tempReturn = new List<PositionVO>();

                // Each position is converted one to one by the factory, so the list keeps the
                // order in which PositionBO returned the entities.
                var allData = new PositionBO().List();
                foreach (var item in allData)
                {
                    var vo = CoreDataFactory.CreatePositionVO(item);
                    tempReturn.Add(vo);
                }

                // The list returned by ApplyChangesToList replaces the local one, so when the flag
                // is set the caller gets that result rather than the factory output.
                if (pApplyRPEData)
                {
                    tempReturn =
                        RequestObjectContainer.ApplyChangesToList(tempReturn);
                }

                return tempReturn;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion

        #region ListSpecializations

        /// <summary>
        /// Lists the specializations.
        /// </summary>
        /// <param name="pApplyRPEData">if set to <c>true</c> [p apply RPE data].</param>
        /// <returns>List of specializations</returns>
        public List<SpecializationVO> ListSpecializations(bool pApplyRPEData)
        {
            try
            {
                var tempReturn = new List<SpecializationVO>();

                // The getList result is first copied element by element into a typed list; the
                // second loop then converts from that copy, so both loops see the same elements in
                // the same order.
                var allData = new SpecializationBO().getList();
                var specializations = new List<TelsaVio.Core.Values.SpecializationVO>();
                foreach (var item in allData)
                {
                    specializations.Add(item);
                }

                foreach (var item in specializations)
                {
                    var vo = CoreDataFactory.CreateSpecializationVO(item);
                    tempReturn.Add(vo);
                }

                // Only with the flag set does the overlay run; with it cleared the caller gets the
                // plain factory conversion.
                if (pApplyRPEData)
                {
                    tempReturn =
                        RequestObjectContainer.ApplyChangesToList(tempReturn);
                }

                return tempReturn;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion

        #region Types

        /// <summary>
        /// Lists the types.
        /// </summary>
        /// <param name="pGroup">Type of the p group.</param>
        /// <param name="pGroupId">The p group identifier.</param>
        /// <param name="pApplyRPEData">if set to <c>true</c> [p apply RPE data].</param>
        /// <returns>List of types</returns>
        public List<TypeVO> ListTypes(TypeGroupVO.TypeGroup pGroup, Guid pGroupId, bool pApplyRPEData)
        {
            try
            {
                // These Information logs mark each step of ListTypes, so the log shows how far a
                // call got before any exception.
                Log.Information($"start ListTypes");
                var tempReturn = new List<TypeVO>();

                //ha nincs megadva group id akkor a tipus alapjan azonositom
                var groupId = pGroupId;
                // Example: pGroupId is Guid.Empty and pGroup is ExpenseType, so
                // FindGroup(EXPENSE_TYPE) runs and its Id becomes groupId; if no group is found,
                // groupId stays Guid.Empty. For TypeGroup.All, mapATGroup falls to its default and
                // passes 0.
                if (groupId == Guid.Empty)
                {
                    var grpVO = TypeBO.FindGroup(mapATGroup(pGroup));
                    Log.Information($"FindGroup");
                    groupId = grpVO?.Id ?? Guid.Empty;
                }

                List<TelsaVio.Core.Values.TypeVO> allData;
                // TypeGroup.All loads every type unfiltered; any other value loads only the types
                // of the mapped group.
                if (pGroup == TypeGroupVO.TypeGroup.All)
                {
                    allData = TypeBO.List();
                    Log.Information($"TypeBO.List()");
                }
                else
                {
                    allData = TypeBO.List(mapATGroup(pGroup));
                    Log.Information($"TypeBO.List(mapATGroup(pGroup)");
                }

                foreach (var item in allData)
                {
                    var vo = CoreDataFactory.CreateTypeVO(item);
                    Log.Information($"CreateTypeVO(typ)");
                    // GroupId is overwritten only when a group id is known; with groupId still
                    // empty, each VO keeps the GroupId the factory gave it.
                    if (groupId != Guid.Empty)
                    {
                        vo.GroupId = groupId;
                    }

                    tempReturn.Add(vo);
                }

                // Both overlay passes use the same predicate: an item takes part when its GroupId
                // equals the resolved groupId, or when pGroup is All. The second pass receives the
                // output of the first, so their order matters.
                if (pApplyRPEData)
                {
                    Log.Information($"start ApplyChangesToList");
                    tempReturn = RequestObjectContainer.ApplyChangesToList(
                         tempReturn,
                         vo => vo.GroupId == groupId || pGroup == TypeGroupVO.TypeGroup.All);
                    tempReturn = RequestObjectContainer.ApplyChangesFromRequestItems(
                         tempReturn,
                         vo => vo.GroupId == groupId || pGroup == TypeGroupVO.TypeGroup.All);
                    Log.Information($"end ApplyChangesFromRequestItems");
                }

                //Nehoha manulisan hozzáveszünk azokat amiket ECA-ban is hozzáadnak mint típus. Automatikusan kerülnek bele amikor egy új kiadás/bevétel típust hozunk létre ECA-ban
                if (pGroup == TypeGroupVO.TypeGroup.All || pGroup == TypeGroupVO.TypeGroup.ExpenseType)
                {
                    // The expense-type group is looked up here on its own, independent of groupId,
                    // because its Id and Name are stamped onto every merged expense and income
                    // item below.
                    var etGrp = TypeBO.FindGroup(mapATGroup(TypeGroupVO.TypeGroup.ExpenseType));
                    Log.Information($"FindGroup(mapATGroup(TypeGroupVO.TypeGroup.ExpenseType))");

                    // With no expense-type group, or one with an empty Id, nothing from
                    // ExpenseDiaryBO is merged and the list keeps only the types loaded above.
                    if (etGrp != null && etGrp.Id != Guid.Empty)
                    {
                        // The Where drops any expense type whose Id already appears in tempReturn,
                        // so a type already loaded as a regular type is not added twice. ToList
                        // fixes the filtered set before anything is added to tempReturn, so the
                        // Any checks see only the types gathered so far.
                        var expenseTypes = ExpenseDiaryBO.Instance
                            .ListExpenseTypes(pApplyRPEData, true, false)
                            .Where(et => (tempReturn.Any(type => type.Id == et.Id) == false)).ToList();
                        Log.Information($"ListExpenseTypes(pApplyRPEData, true, false)");

                        // Income types are filtered against tempReturn the same way, before either
                        // AddRange runs.
                        var incomeTypes = ExpenseDiaryBO.Instance.ListIncomeTypes(pApplyRPEData)
                            .Where(et => (tempReturn.Any(type => type.Id == et.Id) == false)).ToList();
                        Log.Information($"ListIncomeTypes(pApplyRPEData");

                        // Each expense type is copied field by field into a new TypeVO, and
                        // GroupId and GroupName are taken from the expense-type group, not from
                        // the source item.
                        tempReturn.AddRange(expenseTypes.Select(et => new TypeVO()
                        {
                            Id = et.Id,
                            AddDate = et.AddDate,
                            AddUser = et.AddUser,
                            ChangeDate = et.ChangeDate,
                            ChangeUser = et.ChangeUser,
                            Exists = et.Exists,
                            GroupId = etGrp.Id,
                            GroupName = etGrp.Name,
                            Key = et.Key,
                            Name = et.Name,
                            Sorder = et.Sorder,
                            RequestChangeDate = et.RequestChangeDate,
                            ValidFrom = et.ValidFrom,
                            ValidTo = et.ValidTo
                        }));

                        // Income types get the same field copy and are also stamped with the
                        // expense-type group's Id and Name, so they list under that group.
                        tempReturn.AddRange(incomeTypes.Select(et => new TypeVO()
                        {
                            Id = et.Id,
                            AddDate = et.AddDate,
                            AddUser = et.AddUser,
                            ChangeDate = et.ChangeDate,
                            ChangeUser = et.ChangeUser,
                            Exists = et.Exists,
                            GroupId = etGrp.Id,
                            GroupName = etGrp.Name,
                            Key = et.Key,
                            Name = et.Name,
                            Sorder = et.Sorder,
                            RequestChangeDate = et.RequestChangeDate,
                            ValidFrom = et.ValidFrom,
                            ValidTo = et.ValidTo
                        }));
                        Log.Information($"list.AddRange(expenseTypes.Select(et => new TypeVO()");
                    }
                }

                //Az alap típusoknál elvan foglalva az 1 sorrend. Ezért kell csökkentenem.
                var basicKeyType = tempReturn.Where(type => type.Key?.Contains("BASIC_") == true).FirstOrDefault();
                Log.Information($"basicKeyType");
                // Only the first type whose Key contains "BASIC_" gets int.MinValue; a null Key
                // counts as no match through the == true test. Example: a basic type and another
                // type both with Sorder 1; the basic one becomes int.MinValue and so sorts first.
                if (basicKeyType != null)
                {
                    basicKeyType.Sorder = int.MinValue;
                }

                // OrderBy is a stable sort, so types with equal Sorder keep their previous order:
                // loaded types first, then merged expense types, then income types.
                tempReturn = tempReturn.OrderBy(type => type.Sorder).ToList();
                Log.Information($"list.OrderBy");
                return tempReturn;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Loads every type, converts it and passes the sequence through ApplyChanges with the
        /// given flag, then keeps only the given group. A null dramerexTypeGroupId, which is the
        /// default, returns all types.
        /// </summary>
        public List<TypeVO> ListDramerexTypes(Guid? dramerexTypeGroupId = default, bool applyChanges = true)
        {
            try
            {
                var allTypes = TypeBO.List().Select(CoreDataFactory.CreateTypeVO).ApplyChanges(applyChanges);
                return allTypes.Where(dramerexType => !dramerexTypeGroupId.HasValue || dramerexTypeGroupId.Value == dramerexType.GroupId).ToList();
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion

        #region ListTypeGroups

        /// <summary>
        /// Lists the type groups.
        /// </summary>
        /// <param name="pAddEmptyItem">if set to <c>true</c> [p add empty item].</param>
        /// <returns>List of type groups</returns>
        public List<TypeGroupVO> ListTypeGroups(bool pAddEmptyItem)
        {
            try
            {
                var tempReturn = new List<TypeGroupVO>();

                var allData = TypeBO.ListGroups();
                foreach (var item in allData)
                {
                    var vo = CoreDataFactory.CreateTypeGroupVO(item);
                    tempReturn.Add(vo);
                }

                // Groups are sorted by Name with string.CompareTo, which compares using the
                // current culture.
                tempReturn.Sort((a, b) => a.Name.CompareTo(b.Name));

                // The "All" entry is inserted at index 0 after sorting, so it stays first whatever
                // its name. Its Id is Guid.Empty, which ListTypes treats as no group id given.
                if (pAddEmptyItem)
                {
                    var emptyVO = new TypeGroupVO();

                    emptyVO.Id = Guid.Empty;
                    emptyVO.Name = "All";
                    tempReturn.Insert(0, emptyVO);
                }

                return tempReturn;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion

        #region Templates

        /// <summary>
        /// Lists the templates.
        /// </summary>
        /// <param name="pApplyRPEData">if set to <c>true</c> [p apply RPE data].</param>
        /// <returns>
        /// List of print templates
        /// </returns>
        public List<PrintTemplateVO> ListTemplates(bool pApplyRPEData)
        {
            try
            {
                var tempReturn = new List<PrintTemplateVO>();

                // Both the templates and all template-role links are loaded in full before
                // matching.
                var templates = new List<welvolor.dalnetix.Core.Values.PrintTemplateVO>(
                    welvolor.dalnetix.Core.Objects.BaseBO<welvolor.dalnetix.Core.Values.PrintTemplateVO, PrintTemplateDO>.List());
                var templateRoles = new List<welvolor.dalnetix.Core.Values.PrintTemplateRoleVO>(
                    welvolor.dalnetix.Core.Objects.BaseBO<welvolor.dalnetix.Core.Values.PrintTemplateRoleVO, PrintTemplateRoleDO>.List());

                // Each role is attached to the template whose Id matches its PrintTemplate.Id;
                // this nested loop costs templates × roles comparisons, e.g. 3 templates and 10
                // roles give 30 checks. Assignments is filled before conversion so the factory
                // sees the roles.
                foreach (var template in templates)
                {
                    foreach (var templateRole in templateRoles)
                    {
                        if (templateRole.PrintTemplate.Id == template.Id)
                        {
                            template.Assignments.Add(templateRole);
                        }
                    }
                }

                foreach (var item in templates)
                {
                    var vo = CoreDataFactory.CreatePrintTemplateVO(item);
                    tempReturn.Add(vo);
                }

                if (pApplyRPEData)
                {
                    tempReturn =
                        RequestObjectContainer.ApplyChangesToList(tempReturn);
                }

                return tempReturn;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Unlike ListTemplates, no roles are attached, and each loaded template's Data is set to
        /// null before conversion, so the returned VOs carry no template data.
        /// </summary>
        public List<PrintTemplateVO> ListPrintTemplates(bool applyChanges = true)
        {
            try
            {
                // The Select lambda changes the loaded template in place and returns the same
                // object, so the factory receives it with Data already cleared.
                return welvolor.dalnetix.Core.Objects.BaseBO<welvolor.dalnetix.Core.Values.PrintTemplateVO, PrintTemplateDO>.List().Select(pt =>
                {
                    pt.Data = null;
                    return pt;
                }).Select(CoreDataFactory.CreatePrintTemplateVO).ApplyChanges(applyChanges).ToList();
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion

        #region ListGeoUnits

        /// <summary>
        /// Lists the geo units.
        /// </summary>
        /// <param name="pApplyRPEData">if set to <c>true</c> [p apply RPE data].</param>
        /// <returns>List of geo units</returns>
        public List<GeoUnitVO> ListGeoUnits(bool pApplyRPEData)
        {
            try
            {
                var tempReturn = new List<GeoUnitVO>();

                // ToList materializes the districts so the list can be sorted in place on the next
                // lines.
                var allData = GeoUnitBO.GetDistrictsList().ToList();
                // The geo unit tree is loaded once and searched for every district, rather than
                // queried per unit.
                var geoUnitTreeList = TelsaVio.Core.Objects.GeoUnitBO.ListGeoUnitTree();
                // Sorting happens before conversion, so the output follows GeoUnitSortComparer
                // order unless the overlay changes it.
                allData.Sort(new TelsaVio.Core.Values.GeoUnitVO.GeoUnitSortComparer());
                foreach (var geoUnit in allData)
                {
                    var vo = CoreDataFactory.CreateGeoUnitVO(geoUnit);

                    // SingleOrDefault yields null when no tree entry has this unit as Child, and
                    // throws InvalidOperationException when more than one does, which the catch
                    // turns into BusinessException.
                    vo.GeoUnitRelations =
                        CoreDataFactory.CreateGeoUnitRelationsVO(geoUnitTreeList.SingleOrDefault(x => x.Child.Id == geoUnit.Id));

                    tempReturn.Add(vo);
                }

                if (pApplyRPEData)
                {
                    tempReturn =
                        RequestObjectContainer.ApplyChangesToList(tempReturn);
                }

                return tempReturn;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Converts every unit from GeoUnitBO.ListAll with its tree relations, in source order,
        /// without sorting or any change overlay.
        /// </summary>
        public List<GeoUnitVO> ListAll()
        {
            try
            {
                var tempReturn = new List<GeoUnitVO>();
                var countryGeoUnit = GeoUnitBO.ListAll();
                var geoUnitTreeList = TelsaVio.Core.Objects.GeoUnitBO.ListGeoUnitTree();

                foreach (var geoUnit in countryGeoUnit)
                {
                    var vo = CoreDataFactory.CreateGeoUnitVO(geoUnit);

                    vo.GeoUnitRelations =
                        CoreDataFactory.CreateGeoUnitRelationsVO(geoUnitTreeList.SingleOrDefault(x => x.Child.Id == geoUnit.Id));

                    tempReturn.Add(vo);
                }

                return tempReturn;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Gets the geo unit.
        /// </summary>
        /// <param name="Id">The identifier.</param>
        /// <param name="ApplyRpe">if set to <c>true</c> [apply RPE].</param>
        /// <returns>Geo unit</returns>
        public GeoUnitVO GetGeoUnit(Guid Id, bool ApplyRpe)
        {
            try
            {
                var tempReturn = new List<GeoUnitVO>();

                // The whole district list is built, sorted and optionally overlaid before one unit
                // is picked, so pending changes to that unit are included in the result.
                var allData = GeoUnitBO.GetDistrictsList().ToList();
                allData.Sort(new TelsaVio.Core.Values.GeoUnitVO.GeoUnitSortComparer());
                foreach (var item in allData)
                {
                    var vo = CoreDataFactory.CreateGeoUnitVO(item);
                    tempReturn.Add(vo);
                }

                if (ApplyRpe)
                {
                    tempReturn =
                        RequestObjectContainer.ApplyChangesToList(tempReturn);
                }

                // Returns null when no district has this Id; more than one match throws, and the
                // catch rewraps it as BusinessException.
                return tempReturn.Where(gu => gu.Id == Id).SingleOrDefault();
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion

        #region ListGeoUnitTypes

        /// <summary>
        /// Lists the geo unit types.
        /// </summary>
        /// <returns>List of geo unit types</returns>
        public List<GeoUnitTypeVO> ListGeoUnitTypes()
        {
            try
            {
                var tempReturn = new List<GeoUnitTypeVO>();
                // Geo unit types get no change overlay; the list is returned as converted.
                var allData = GeoUnitBO.ListGeoUnitTypes();
                foreach (var item in allData)
                {
                    var vo = CoreDataFactory.CreateGeoUnitTypeVO(item);
                    tempReturn.Add(vo);
                }

                return tempReturn;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion

        #region GetTypeGroupId

        /// <summary>
        /// Gets the type group identifier.
        /// </summary>
        /// <param name="pGroup">The p group.</param>
        /// <returns>Identifier of type group</returns>
        public Guid GetTypeGroupId(TypeGroupVO.TypeGroup pGroup)
        {
            try
            {
                var typeGroupVO = TypeBO.FindGroup(mapATGroup(pGroup));
                // A missing group yields Guid.Empty. Any TypeGroup value not listed in mapATGroup
                // is looked up as 0.
                if (typeGroupVO == null)
                {
                    return Guid.Empty;
                }

                return typeGroupVO.Id;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion

        #region GetPerson

        /// <summary>
        /// Gets the person.
        /// </summary>
        /// <param name="pId">The p identifier.</param>
        /// <returns>Person</returns>
        public PersonVO GetPerson(Guid pId)
        {
            try
            {
                TelsaVio.Core.Values.PersonVO person = null;
                var personBO = new PersonBO(pId);
                // Values is read only when find succeeds; otherwise null is passed to the factory,
                // so the factory decides what a missing person returns.
                if (personBO.find())
                {
                    person = personBO.Values;
                }

                return CoreDataFactory.CreatePersonVO(person);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion

        #region GetPersonForIdNo

        /// <summary>
        ///  Megkeressük a személyt adóazonosító alapján összes user-ben
        /// </summary>
        /// <param name="pIdNo1">Személy azonosítója.</param>
        /// <returns>Person</returns>
        public PersonVO GetPersonForIdNo(string pIdNo1)
        {
            try
            {
                // Searches by IdNo1 alone, passing empty strings for the two other arguments, and
                // hands the result straight to the factory.
                TelsaVio.Core.Values.PersonVO person = PersonBO.findByIdNo(pIdNo1, string.Empty, string.Empty);
                return CoreDataFactory.CreatePersonVO(person);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion

        #region ListTypeAssignments

        /// <summary>
        /// Lists the type assignments.
        /// </summary>
        /// <returns>List of type assignments</returns>
        public List<TypeAssignmentVO> ListTypeAssignments()
        {
            try
            {
                var tempReturn = new List<TypeAssignmentVO>();

                var allData =
                    new List<welvolor.dalnetix.Core.Values.TypeAssignmentVO>(
                        welvolor.dalnetix.Core.Objects.BaseBO<welvolor.dalnetix.Core.Values.TypeAssignmentVO, TypeAssignmentDO>.List());
                foreach (var item in allData)
                {
                    var vo = CoreDataFactory.CreateTypeAssignmentVO(item);
                    tempReturn.Add(vo);
                }

                // The overlay runs on every call; unlike most list methods here, there is no flag
                // to skip it.
                tempReturn =
                    RequestObjectContainer.ApplyChangesToList(tempReturn);

                return tempReturn;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion

        #region ListPersons

        /// <summary>
        /// Lists the persons.
        /// </summary>
        /// <param name="pApplyRPEData">if set to <c>true</c> [p apply RPE data].</param>
        /// <param name="pLoadWorkplaces">Workplaces if true rendes a workplaces objektumokat</param>
        /// <returns>List of persons</returns>
        public List<PersonVO> ListPersons(bool pApplyRPEData, bool pLoadWorkplaces)
        {
            try
            {
                var tempReturn = new List<PersonVO>();

                var allData = PersonBO.List();
                foreach (var item in allData)
                {
                    var vo = CoreDataFactory.CreatePersonVO(item);

                    tempReturn.Add(vo);
                }

                if (pLoadWorkplaces)
                {
                    // Workplaces are always loaded with the overlay applied, whatever
                    // pApplyRPEData says.
                    var workplaces = ListWorkplaces(true);
                    var items1 = tempReturn;
                    var tasks = new List<System.Threading.Tasks.Task>();
                    // Four tasks each walk the whole shared person list; joinWorkplaces uses a
                    // per-person lock and the Loaded flag so each person's workplaces are appended
                    // by only one task.
                    for (var i = 0; i < 4; i++)
                    {
                        tasks.Add(
                            System.Threading
                                .Tasks
                                .Task
                                .Factory
                                .StartNew(
                                     () =>
                                     {
                                         this.joinWorkplaces(items1, workplaces);
                                     }));
                    }

                    // WaitAll blocks until all four tasks finish; an exception in any task comes
                    // out as an AggregateException and is rethrown as BusinessException by the
                    // catch.
                    System.Threading
                        .Tasks
                        .Task
                        .WaitAll(tasks.ToArray());
                    // items1 is the same list object as tempReturn, so this assignment keeps the
                    // list whose persons the tasks filled.
                    tempReturn =
                        items1;
                }

                // The overlay runs after workplaces are joined, through the instance's
                // ApplyChangesToList rather than RequestObjectContainer.
                if (pApplyRPEData)
                {
                    tempReturn =
                        this.ApplyChangesToList(tempReturn);
                }

                return tempReturn;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion

        /// <summary>
        /// Loads the binary data stored under the "WinClientFile" key and converts each entry into
        /// a background photo. Exceptions are not rewrapped as BusinessException here.
        /// </summary>
        public List<BackgroundPhotoVO> ListWithoutImages()
        {
            var tempReturn = BinaryDataDO.Instance
 .getListByKey("WinClientFile", null, false)
 .Select(x => CoreDataFactory.CreateBackgroundPhoto(CoreDataFactory.CreateATBinaryDataVO(x))).ToList();

            // Size is computed from the byte length before Data is cleared, so the list reports
            // file sizes without carrying the file contents.
            foreach(var binaryVO in tempReturn)
            {
                binaryVO.Size = StringHelper.FormatFileSize(binaryVO.Data.Length);
                binaryVO.Data = null;
            }

            return tempReturn;
        }

        /// <summary>
        /// Only the Id of the passed VO is used; find is called on a fresh BinaryDataVO and that
        /// same object is then converted, so the result carries whatever find loaded into it,
        /// including its data.
        /// </summary>
        public BackgroundPhotoVO GetBackgroundPhoto(BackgroundPhotoVO vo)
        {
            var binaryVo = new TelsaVio.Core.Values.BinaryDataVO(vo.Id);
            BinaryDataDO.Instance.find(binaryVo);
            return CoreDataFactory.CreateBackgroundPhoto(CoreDataFactory.CreateATBinaryDataVO(binaryVo));
        }

        /// <summary>
        /// Deletes by Id and passes a user object holding the current login name from UserIdentity.
        /// </summary>
        public void DeleteBackgroundPhoto(BackgroundPhotoVO vo)
        {
            BinaryDataDO.Instance.deleteBinnaryData(new TelsaVio.Core.Values.BinaryDataVO(vo.Id), new TelsaVio.Core.Values.UserVO() { LoginName = UserIdentity.GetUserName() });
        }

        /// <summary>
        /// Stores the photo under its Name with its Data, recording the current login name as user.
        /// </summary>
        public void SaveBackgroundPhoto(BackgroundPhotoVO vo)
        {
            // Only a missing ChangeDateAT gets the current local time; a value already set is
            // kept.
            if (!vo.ChangeDateAT.HasValue)
                vo.ChangeDateAT = DateTime.Now;
            WinClientBinaryFiles.UploadFileToDatabase(vo.Name, vo.Data, new TelsaVio.Core.Values.UserVO() { LoginName = UserIdentity.GetUserName() });
        }
        #region SearchPersons

        /// <summary>
        /// Searches the persons.
        /// </summary>
        /// <param name="pFirstName">First name of the p.</param>
        /// <param name="pLastName">Last name of the p.</param>
        /// <param name="pAddress">The p address.</param>
        /// <param name="pCity">The p city.</param>
        /// <param name="pId">The p identifier.</param>
        /// <param name="pUsers">The p users.</param>
        /// <returns>List of specialized persons VO</returns>
        public List<PersonVO> SearchPersons(string pFirstName, string pLastName, string pAddress, string pCity, string pId, List<Guid> pUsers)
        {
            try
            {
                var tempReturn = new List<PersonVO>();

                // All six filters are passed through to PersonBO.SearchAT; the results get no
                // overlay and no workplace join.
                var allData = PersonBO.SearchAT(pFirstName, pLastName, pAddress, pCity, pId, pUsers);
                foreach (var item in allData)
                {
                    var vo = CoreDataFactory.CreatePersonVO(item);
                    tempReturn.Add(vo);
                }

                return tempReturn;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion

        #region joinWorkplaces
        /// <summary>
        /// Join Persons and Workplaces
        /// </summary>
        /// <param name="pPers">List of Person.</param>
        /// <param name="pWorkplaces">List of Workplace.</param>
        private void joinWorkplaces(IEnumerable<PersonVO> pPers, List<WorkplaceVO> pWorkplaces)
        {
            // A person is skipped when already Loaded, or when TryEnter fails because another task
            // holds its lock; that task will load it instead. TryEnter does not wait, so the four
            // tasks do not block each other.
            foreach (var person in pPers)
            {
                if (person.Loaded || !System.Threading.Monitor.TryEnter(person))
                {
                    continue;
                }

                // Loaded is checked again after the lock is taken, because another task may have
                // finished this person between the first check and TryEnter. The lock is released
                // before continuing.
                if (person.Loaded)
                {
                    System.Threading.Monitor.Exit(person);
                    continue;
                }

                // FindAll scans all workplaces for each person, so the join costs persons ×
                // workplaces comparisons across the tasks combined.
                person.Workplaces.AddRange(
                    pWorkplaces.FindAll(u => u.PersonId == person.Id));
                // Loaded is set while the lock is still held, so any task that takes the lock
                // later sees it and skips the person.
                person.Loaded = true;
                System.Threading.Monitor.Exit(person);
            }
        }
        #endregion

        #region ListAddresses

        /// <summary>
        /// Lists the addresses.
        /// </summary>
        /// <returns>List of addresses</returns>
        public List<AddressVO> ListAddresses()
        {
            try
            {
                var tempReturn = new List<AddressVO>();

                var allData = AddressBO.List();
                foreach (var item in allData)
                {
                    var vo = CoreDataFactory.CreateAddressVO(item);
                    tempReturn.Add(vo);
                }

                // Addresses always get the overlay; there is no flag to skip it.
                tempReturn =
                    RequestObjectContainer.ApplyChangesToList(tempReturn);

                return tempReturn;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion

        #region GetTypeAssignment

        /// <summary>
        /// Gets the type assignment.
        /// </summary>
        /// <param name="pId">The p identifier.</param>
        /// <returns>Type usage VO</returns>
        public TypeAssignmentVO GetTypeAssignment(Guid pId)
        {
            try
            {
                // The result of find is not checked; whatever Values holds afterwards is
                // converted, and that single item goes through ApplyChangesToItem.
                var bo = new TypeAssignmentBO(new welvolor.dalnetix.Core.Values.TypeAssignmentVO(pId));
                bo.find();

                return
                    RequestObjectContainer.ApplyChangesToItem(CoreDataFactory.CreateTypeAssignmentVO(bo.Values));
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion

        #region ListWorkplaces

        /// <summary>
        /// Lists the workplaces.
        /// </summary>
        /// <param name="pApplyRPEData">if set to <c>true</c> [p apply RPE data].</param>
        /// <returns>List of workplaces</returns>
        public List<WorkplaceVO> ListWorkplaces(bool pApplyRPEData)
        {
            try
            {
                var tempReturn = new List<WorkplaceVO>();

                // Workplaces come with their addresses through ListWithAddresses, and the overlay
                // runs through the instance's ApplyChangesToList when the flag is set.
                var allData = WorkplaceBO.ListWithAddresses();
                foreach (var item in allData)
                {
                    var vo = CoreDataFactory.CreateWorkplaceVO(item);
                    tempReturn.Add(vo);
                }

                if (pApplyRPEData)
                {
                    tempReturn =
                        this.ApplyChangesToList(tempReturn);
                }

                return tempReturn;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Lists the workplaces of person with identifier pPersonId, by institution/unit.
        /// </summary>
        /// <param name="pPersonId">The person identifier.</param>
        /// <param name="pInstitutionId">Institution identifier.</param>
        /// <param name="pInstUnitId">Institution unit identifier.</param>
        /// <returns>List of workplaces.</returns>
        public List<WorkplaceVO> ListWorkplaces(Guid? pPersonId, Guid? pInstitutionId, Guid? pInstUnitId)
        {
            try
            {
                var tempReturn = new List<WorkplaceVO>();

                // The three nullable ids are passed to ListByIds as given; this overload applies
                // no overlay.
                var allData = WorkplaceBO.ListByIds(pPersonId, pInstitutionId, pInstUnitId);
                foreach (var item in allData)
                {
                    var vo = CoreDataFactory.CreateWorkplaceVO(item);
                    tempReturn.Add(vo);
                }

                return tempReturn;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion

        #region instance methods

        /// <summary>
        /// Maps each admin-tool TypeGroup to the TelsaVio TypeGroup one to one, e.g. ExpenseType to
        /// EXPENSE_TYPE. Any value without a case, including TypeGroup.All, falls to the default
        /// and returns 0, so a new TypeGroupVO value needs its own case here to be looked up
        /// correctly.
        /// </summary>
        private TelsaVio.Core.Values.TypeVO.TypeGroup mapATGroup(TypeGroupVO.TypeGroup pGroup)
        {
            switch (pGroup)
            {
                case TypeGroupVO.TypeGroup.CostCenterCountableTypes:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.COST_CENTER_COUNTABLE;
                case TypeGroupVO.TypeGroup.AlternativeBankAccounts:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.ALTERNATIVE_BANK_ACCOUNT;
                case TypeGroupVO.TypeGroup.ContractTypes:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.ContractType;
                case TypeGroupVO.TypeGroup.EducationTypes:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.EDUCATION_TYPE;
                case TypeGroupVO.TypeGroup.Schools:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.ORG_PART_DEPARTMENT_SCHOOL;
                case TypeGroupVO.TypeGroup.ManagerialTasks:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.MANAGERIAL_TASK;
                case TypeGroupVO.TypeGroup.MilitaryRanks:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.MILITARY_RANK;
                case TypeGroupVO.TypeGroup.ArmedServices:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.ARMED_SERVICE;
                case TypeGroupVO.TypeGroup.LawEnforcementTrainings:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.LAW_ENFORCEMENT_TRAINING;
                case TypeGroupVO.TypeGroup.ContractName:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.CONTRACT_NAME;
                case TypeGroupVO.TypeGroup.ServiceTypes:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.SERVICE_TYPES;
                case TypeGroupVO.TypeGroup.Languages:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.LANGUAGES;
                case TypeGroupVO.TypeGroup.EducationLevels:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.EDUCATION_LEVELS;
                case TypeGroupVO.TypeGroup.ExpenseCenterGroupingTypes:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.EXPENSE_CENTER_GROUPING;
                case TypeGroupVO.TypeGroup.SampleTask:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.SAMPLE_TASK;
                case TypeGroupVO.TypeGroup.CostCenter:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.COST_CENTER;
                case TypeGroupVO.TypeGroup.ExpenseType:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.EXPENSE_TYPE;
                case TypeGroupVO.TypeGroup.CashDesks:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.CASH_DESKS;
                case TypeGroupVO.TypeGroup.AddressType:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.Addresses;
                case TypeGroupVO.TypeGroup.PositionTypes:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.POSITION_TYPES;
                case TypeGroupVO.TypeGroup.IncomeType:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.INCOME_TYPE;
                case TypeGroupVO.TypeGroup.OrgType:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.ORG_TYPES;
                case TypeGroupVO.TypeGroup.UnitType:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.UNIT_TYPES;
                case TypeGroupVO.TypeGroup.AdministratorPosition:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.ADMINISTRATOR_POSITION;
                case TypeGroupVO.TypeGroup.ServiceCategory:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.SERVICE_CATEGORY;
                case TypeGroupVO.TypeGroup.ContractCategory:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.CONTRACT_CATEGORY;
                case TypeGroupVO.TypeGroup.DutyCategory:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.DUTY_CATEGORY;
                case TypeGroupVO.TypeGroup.ScTaskType:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.SC_TASK_TYPE;
                case TypeGroupVO.TypeGroup.CampTypes:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.CAMP_TYPES;
                case TypeGroupVO.TypeGroup.SpecialFieldReportModel:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.SPECIAL_FIELD_REPORT_MODEL;
                case TypeGroupVO.TypeGroup.VacationReasons:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.VACATION_REASONS;
                case TypeGroupVO.TypeGroup.NetamuSchoolClasses:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.NETAMU_SCHOOL_CLASSES;
                case TypeGroupVO.TypeGroup.JobTitle:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.JOB_TITLE;
                case TypeGroupVO.TypeGroup.PositionLevel:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.POSITION_LEVEL;
                case TypeGroupVO.TypeGroup.AssistanceType:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.ASSISTANCE_TYPE;
                case TypeGroupVO.TypeGroup.DocFileNameFormat:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.SDDOC_FILE_NAME_FORMAT;
                case TypeGroupVO.TypeGroup.OrgUnitCustomFields:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.ORG_UNIT_CUSTOM_FIELDS;
                case TypeGroupVO.TypeGroup.WorkplaceCustomFields:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.WORKPLACE_CUSTOM_FIELDS;
                case TypeGroupVO.TypeGroup.BaseActivityCustomFields:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.BASE_ACTIVITY_CUSTOM_FIELDS;
                case TypeGroupVO.TypeGroup.ProcessTaskCustomFields:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.PROCESS_TASK_CUSTOM_FIELDS;
                case TypeGroupVO.TypeGroup.MilitaryRecords:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.MILITARY_RECORDS;
                case TypeGroupVO.TypeGroup.EducationalRecords:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.EDUCATIONAL_RECORDS;
                case TypeGroupVO.TypeGroup.LawEnforcementTrainingRecords:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.LAW_ENFORCEMENT_TRAINING_RECORDS;
                case TypeGroupVO.TypeGroup.LaborExperienceRecords:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.LABOR_EXPERIENCE_RECORDS;
                case TypeGroupVO.TypeGroup.OtherTrainingRecords:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.OTHER_TRAINING_RECORDS;
                case TypeGroupVO.TypeGroup.TravelPartnerRecords:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.TRAVEL_PARTNER_RECORDS;
                case TypeGroupVO.TypeGroup.MarriageRecords:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.MARRIAGE_RECORDS;
                case TypeGroupVO.TypeGroup.ScInitialDocumentContents:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.SC_INITIAL_DOCUMENT_CONTENTS;
                case TypeGroupVO.TypeGroup.ScPreparationPhotoContents:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.SC_PREPARATION_PHOTO_CONTENTS;
                case TypeGroupVO.TypeGroup.PerformerStatus:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.PERFORMER_STATUS;
                case TypeGroupVO.TypeGroup.LanguageExamLevel:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.LANGUAGE_EXAM_LEVEL;
                case TypeGroupVO.TypeGroup.SpecialServices:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.SPECIAL_SERVICES;
                case TypeGroupVO.TypeGroup.ServiceProfileTraining:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.SERVICE_PROFILE_TRAINING;
                case TypeGroupVO.TypeGroup.DisciplinaryPenalty:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.DISCIPLINARY_PENALTY;
                case TypeGroupVO.TypeGroup.LawEnforcementReason:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.LAW_ENFORCEMENT_REASON;
                case TypeGroupVO.TypeGroup.LawEnforcementTrainingName:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.LAW_ENFORCEMENT_TRAINING_NAME;
                case TypeGroupVO.TypeGroup.BankAccounts:
                    return TelsaVio.Core.Values.TypeVO.TypeGroup.BANK_ACCOUNTS;
                default:
                    // The literal 0 converts implicitly to the enum, so unknown groups reach
                    // FindGroup and List as the enum's zero value.
                    return 0;
            }
        }
        #endregion
        #region FindDuplicitPersons

        public List<DataRow> FindDuplicitPersons(List<ACItem> pACMap, List<DataRow> pPersonRows, PersonCompare pCompareFlags)
        {
            // Null or empty rows, or a first row with no cells, return null rather than an empty
            // list.
            if (pPersonRows == null || pPersonRows.Count == 0 || pPersonRows[0].Cells == null || pPersonRows[0].Cells.Count == 0)
            {
                return null;
            }

            // With no compare flags set, the rows are returned unchanged and no persons are
            // loaded.
            if (pCompareFlags == PersonCompare.None)
            {
                return pPersonRows;
            }

            // The first row's cell count sets how many columns every child row can take values
            // for.
            var colCount = pPersonRows[0].Cells.Count;

            // Maps attribute names to column indexes; a duplicate AttributeName in pACMap makes
            // ToDictionary throw ArgumentException, which this method does not rewrap.
            var ACMap = pACMap.ToDictionary(item => item.AttributeName, item => item.ColumnIndex);

            // All persons are loaded with the overlay and with workplaces joined, so this is the
            // costly part of each call.
            IEnumerable<PersonVO> allPeresons = this.ListPersons(true, true);
            // currentDataRow is captured by the filter lambdas below. Where is deferred, so each
            // filter reads whatever row is current when it is enumerated in the loop, not the null
            // it holds now.
            DataRow currentDataRow = null;
            if ((pCompareFlags & PersonCompare.FullName) == PersonCompare.FullName)
            {
                // First and last names are compared after trimming, stripping diacritics and
                // lower-casing, e.g. "  Kávé " and "kave" both become "kave". ACMap must hold keys
                // "FirstName" and "LastName", or the lookup throws KeyNotFoundException; a
                // non-string cell value throws InvalidCastException.
                allPeresons = allPeresons.Where(person =>
                     IgnoreCultureCaseInsensitiveDiacritics(person.FirstName) == IgnoreCultureCaseInsensitiveDiacritics((string)currentDataRow.Cells[ACMap[this.GetPropertyName(() => person.FirstName)]].CellValue)
                     && IgnoreCultureCaseInsensitiveDiacritics(person.LastName) == IgnoreCultureCaseInsensitiveDiacritics((string)currentDataRow.Cells[ACMap[this.GetPropertyName(() => person.LastName)]].CellValue));
            }

            if ((pCompareFlags & PersonCompare.PersonalCode) == PersonCompare.PersonalCode)
            {
                // The personal code is compared with plain ordinal string equality, without
                // trimming or case folding. With both flags set, the two filters are chained, so a
                // person must match on both.
                allPeresons = allPeresons.Where(person => person.IdNo1 == (string)currentDataRow.Cells[ACMap[this.GetPropertyName(() => person.IdNo1)]].CellValue);
            }

            // The reverse map from column index to attribute name drives the child-row cells; a
            // duplicate ColumnIndex makes ToDictionary throw.
            var ACindexMap = pACMap.ToDictionary(item => item.ColumnIndex, item => item.AttributeName);
            foreach (var row in pPersonRows)
            {
                currentDataRow = row;
                // ToList runs the deferred filters against the row just set, so every row is
                // compared with every person: rows × persons checks in total.
                var allPersons = allPeresons.ToList();
                // A row with no matching person gets no child rows added.
                if (allPersons == null || allPersons.Count == 0)
                {
                    continue;
                }

                foreach (var person in allPersons)
                {
                    // Each matching person becomes one child row. Columns with no mapping are
                    // skipped, not filled with empty cells. Example: colCount 4 with mappings only
                    // for columns 0 and 2 gives a child row with two cells, holding the person's
                    // values for those two attribute names.
                    var newDataRow = new DataRow();
                    for (var ColIdx = 0; ColIdx < colCount; ColIdx++)
                    {
                        if (!ACindexMap.ContainsKey(ColIdx))
                        {
                            continue;
                        }

                        DataCell newCellVO = new DataCell()
                        {
                            CellValue = this.GetPropertyValue(person, ACindexMap[ColIdx]),
                        };
                        newDataRow.Cells.Add(newCellVO);
                    }

                    currentDataRow.ChildRows.Add(newDataRow);
                }
            }

            // The same list is returned, with ChildRows appended to the rows that matched;
            // children a row already had are kept.
            return pPersonRows;
        }

        /// <summary>
        /// Follows a dotted path of public property names by reflection, one step at a time; a path
        /// "A.B" reads property A, then property B of that value. It returns null for an empty
        /// name, for a missing property or when any step yields null.
        /// </summary>
        private object GetPropertyValue(object obj, string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            var parts = propertyName.Split('.');
            foreach (var part in parts)
            {
                if (obj == null)
                {
                    return null;
                }

                var prop = obj.GetType().GetProperty(part);
                if (prop == null)
                {
                    return null;
                }

                // obj is replaced by each step's value, so after the loop it holds the value at
                // the end of the path.
                obj = prop.GetValue(obj, null);
            }

            return obj;
        }

        /// <summary>
        /// Returns the member name from a lambda whose body is a member access, e.g. () =&gt;
        /// person.FirstName gives "FirstName"; any other body shape throws InvalidCastException.
        /// These names are the ACMap keys, so attribute names must match property names exactly.
        /// </summary>
        private string GetPropertyName<T>(Expression<Func<T>> expr)
        {
            return ((MemberExpression)(expr.Body)).Member.Name;
        }

        // Diákritikus és kultúra jelek kiszűrése
        protected static string IgnoreCultureDiacritics(string cultureString)
        {
            // Null or empty input returns null here, while the case-insensitive wrapper below
            // returns an empty string for the same input.
            if (string.IsNullOrEmpty(cultureString))
            {
                return null;
            }

            // Karakterek szétszedése
            string inputString = cultureString.Trim().Normalize(NormalizationForm.FormD);

            StringBuilder b = new StringBuilder();
            // After FormD decomposition an accented letter becomes a base letter plus combining
            // marks; e.g. "Ő" becomes "O" plus a combining double acute, and only the "O" is kept.
            for (int i = 0; i < inputString.Length; i++)
            {
                // Diákritikus jelek kiszűrése
                if (CharUnicodeInfo.GetUnicodeCategory(inputString[i]) != UnicodeCategory.NonSpacingMark)
                {
                    b.Append(inputString[i]);
                }
            }

            // Recomposing to FormC rejoins whatever combining sequences remain. Letters that FormD
            // does not split keep their form.
            return b.ToString().Normalize(NormalizationForm.FormC);
        }

        protected static string IgnoreCultureCaseInsensitiveDiacritics(string cultureString)
        {
            // Null or empty names become an empty string, so a missing name on a person equals a
            // missing or empty cell.
            if (string.IsNullOrEmpty(cultureString))
            {
                return string.Empty;
            }
            // Whitespace-only input trims to an empty string inside IgnoreCultureDiacritics, so it
            // also ends up empty here. ToLower uses the current culture's casing rules.
            return IgnoreCultureDiacritics(cultureString).ToLower();
        }
        #endregion
    }
}
