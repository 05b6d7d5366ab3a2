/*
 * Turns stored update-request value objects into the matching concrete update-request business
 * object, chosen from the request type's flags and the request's action. The two owner list
 * methods fetch value objects through UpdateRequestBO's static finders and hand them to
 * CreateListOfBO, which loads the owner once, wraps each typed request, attaches the shared owner
 * and loads related objects. find maps a single value object the same way, first loading it by id
 * when it has no type and is neither new nor loaded. Requests whose type carries none of the three
 * flags are dropped from lists, and find returns null for them.
 */
using System;
using System.Collections;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Summary description for UpdateRequestManagerBO.
    /// </summary>
    public class UpdateRequestManagerBO
    {
        #region Class constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateRequestManagerBO"/> class.
        /// </summary>
        public UpdateRequestManagerBO()
        { }
        #endregion Class constructors

        #region Public methods
        /// <summary>
        /// Gets the list for owner.
        /// </summary>
        /// <param name="pOwner">The p owner.</param>
        /// <returns></returns>
        public static ArrayList getListForOwner(UserVO pOwner)
        {
            // The finder returns an untyped ArrayList; CreateListOfBO's foreach casts every
            // element to UpdateRequestVO, so any other element type would throw
            // InvalidCastException.
            ArrayList updateRequestVOs = UpdateRequestBO.findAllForOwner(pOwner);
            return CreateListOfBO(pOwner, updateRequestVOs);
        }

        /// <summary>
        /// Gets the list for owner date.
        /// </summary>
        /// <param name="pOwner">The p owner.</param>
        /// <param name="pDate">The p date.</param>
        /// <returns></returns>
        public static ArrayList getListForOwnerDate(UserVO pOwner, DateTime pDate)
        {
            ArrayList updateRequestVOs = UpdateRequestBO.findAllForOwnerDate(pOwner, pDate);
            return CreateListOfBO(pOwner, updateRequestVOs);
        }

        /// <summary>
        /// Creates the list of BO.
        /// </summary>
        /// <param name="pOwner">The p owner.</param>
        /// <param name="updateRequestVOs">The update request v os.</param>
        /// <returns></returns>
        private static ArrayList CreateListOfBO(UserVO pOwner, ArrayList updateRequestVOs)
        {
            ArrayList updateRequestsBO = new ArrayList();

            // The owner is loaded only when at least one request came back, and only once, not per
            // request.
            if (updateRequestVOs.Count > 0)
            {
                // load the owner once for all UPDATE REQUESTS
                new UserBO(pOwner).ensureLoaded();
            }

            foreach (UpdateRequestVO updateRequestVO in updateRequestVOs)
            {
                if (updateRequestVO.Type != null)
                {
                    UpdateRequestBO updateRequestBO = null;
                    // The person and institution flags are read from the item the static list
                    // holds for this type id, not from the Type on the value object, which is left
                    // unchanged here.
                    UpdateRequestTypeVO updateRequestType = DramerexTypeSL<UpdateRequestTypeVO>.Instance.GetItemById(updateRequestVO.Type.Id);

                    // in case UPDATE REQUEST is related to person, wrap it with PersonUpdateRequestBO
                    if (updateRequestType.IsPersonUpdateRequest)
                    {
                        // Delete and DeleteWorkplace share one wrapper and Duplicity gets its own.
                        // Every other action falls to PersonUpdateRequestBO, including actions
                        // that find rejects, so this branch always produces an object.
                        switch (updateRequestVO.Action)
                        {
                            case UpdateRequestVO.UpdateRequestAction.Delete:
                            case UpdateRequestVO.UpdateRequestAction.DeleteWorkplace:
                                updateRequestBO = new DeletePersonUpdateRequestBO(updateRequestVO);
                                break;

                            case UpdateRequestVO.UpdateRequestAction.Duplicity:
                                updateRequestBO = new DuplicityPersonUpdateRequestBO(updateRequestVO);
                                break;

                            default:
                                updateRequestBO = new PersonUpdateRequestBO(updateRequestVO);
                                break;
                        }
                    }
                    else if (updateRequestType.IsInstitutionUpdateRequest)
                    {
                        // Institution actions follow the same pattern: DeleteInstitution,
                        // DuplicityInstitution and MissingSaleAreas have dedicated wrappers, and
                        // any other action becomes InstitutionUpdateRequestBO.
                        switch (updateRequestVO.Action)
                        {
                            case UpdateRequestVO.UpdateRequestAction.DeleteInstitution:
                                updateRequestBO = new DeleteInstitutionUpdateRequestBO( updateRequestVO );
                                break;

                            case UpdateRequestVO.UpdateRequestAction.DuplicityInstitution:
                                updateRequestBO = new DuplicityInstitutionUpdateRequestBO( updateRequestVO );
                                break;

                            case UpdateRequestVO.UpdateRequestAction.MissingSaleAreas:
                                updateRequestBO = new MissingSalesUpdateRequestBO(updateRequestVO);
                                break;

                            default:
                                updateRequestBO = new InstitutionUpdateRequestBO(updateRequestVO);
                                break;
                        }
                    }
                    else if (updateRequestType.IsNewPersonNewInstitutionUpdateRequest)
                    {
                        updateRequestBO = new NewPersonNewInstitutionUpdateRequestBO(updateRequestVO);
                    }

                    // updateRequestBO stays null only when the type carries none of the three
                    // flags, and such requests are silently skipped.
                    if (updateRequestBO != null)
                    {
                        // The owner is assigned before loadRelatedObjects, so loadOwner works on
                        // the caller's UserVO instance shared by every item in the list rather
                        // than on whatever owner the stored value object held.
                        updateRequestBO.Values.Owner = pOwner;
                        updateRequestBO.loadRelatedObjects();
                        updateRequestsBO.Add(updateRequestBO);
                    }
                }
            }

            // The list can be shorter than the input, because requests without a type or with an
            // unflagged type are left out. It is empty when the owner has no requests.
            return updateRequestsBO;
        }

        /// <summary>
        /// Finds the specified vo.
        /// </summary>
        /// <param name="vo">The vo.</param>
        /// <returns></returns>
        public static UpdateRequestBO find(UpdateRequestVO vo)
        {
            // A request known only by id gets loaded through the no-op UpdateRequestImplBO so that
            // its Type and Action become available.
            if (vo.Type == null && !vo.IsNew && !vo.IsLoaded)
            {
                UpdateRequestImplBO updateRequestBO = new UpdateRequestImplBO();
                // This replaces the helper's value object with a fresh one built from the id, and
                // the result of find is not checked. If the lookup leaves Type null, the method
                // reaches the null return below.
                updateRequestBO.find(vo.Id);

                // From here on, vo refers to the freshly loaded object, not the caller's instance,
                // so the caller's object is not filled in.
                vo = updateRequestBO.Values;
            }

            if (vo.Type == null)
            {
                return null;
            }

            // Unlike the list path, this overwrites the value object's Type with the static-list
            // item for that id, so the caller sees the replaced Type.
            vo.Type = DramerexTypeSL<UpdateRequestTypeVO>.Instance.GetItemById(vo.Type.Id);
            // The person flag is checked before the institution flag, so a type carrying both is
            // treated as a person request, as in CreateListOfBO. For example, a person request
            // with action ChangeTarget yields PersonUpdateRequestBO, and one with DeleteWorkplace
            // yields DeletePersonUpdateRequestBO.
            if (vo.Type.IsPersonUpdateRequest)
            {
                switch (vo.Action)
                {
                    case UpdateRequestVO.UpdateRequestAction.Modify:
                    case UpdateRequestVO.UpdateRequestAction.NewPerson:
                    case UpdateRequestVO.UpdateRequestAction.ModifyPersonAddWorkplace:
                    case UpdateRequestVO.UpdateRequestAction.ChangeWorkplace:
                    case UpdateRequestVO.UpdateRequestAction.ChangeSpecialty:
                    case UpdateRequestVO.UpdateRequestAction.ChangeTarget:
                        return new PersonUpdateRequestBO(vo);

                    case UpdateRequestVO.UpdateRequestAction.Delete:
                    case UpdateRequestVO.UpdateRequestAction.DeleteWorkplace:
                        return new DeletePersonUpdateRequestBO(vo);

                    case UpdateRequestVO.UpdateRequestAction.Duplicity:
                        return new DuplicityPersonUpdateRequestBO(vo);

                    default:
                        // Person actions not listed yield null here even
                        // though CreateListOfBO maps them.
                        return null;
                }
            }
            if (vo.Type.IsInstitutionUpdateRequest)
            {
                switch (vo.Action)
                {
                    case UpdateRequestVO.UpdateRequestAction.Modify:
                    case UpdateRequestVO.UpdateRequestAction.NewInstitution:
                    case UpdateRequestVO.UpdateRequestAction.ChangeHierarchy:
                    case UpdateRequestVO.UpdateRequestAction.Activate:
                    case UpdateRequestVO.UpdateRequestAction.ChangeSaleAreas:
                        return new InstitutionUpdateRequestBO(vo);

                    case UpdateRequestVO.UpdateRequestAction.DeleteInstitution:
                        return new DeleteInstitutionUpdateRequestBO( vo );

                    case UpdateRequestVO.UpdateRequestAction.DuplicityInstitution:
                        return new DuplicityInstitutionUpdateRequestBO( vo );

                    case UpdateRequestVO.UpdateRequestAction.MissingSaleAreas:
                        return new MissingSalesUpdateRequestBO(vo);

                    // Institution actions not listed above, such as Delete, produce no object.
                    default:
                        return null;
                }
            }
            if (vo.Type.IsNewPersonNewInstitutionUpdateRequest)
            {
                return new NewPersonNewInstitutionUpdateRequestBO(vo);
            }

            // This is reached only when the resolved type has none of the three flags.
            return null;
        }
        #endregion Public methods
    }
}
