/*
 * Builds one flat row per user for DB generation by loading users, person-to-org-unit assignments
 * and org units once each, then joining them in memory. For each user it gathers the ids and a
 * space-joined name string of the org units assigned to the user's person. Any failure is rethrown
 * as BusinessException.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Welvolor.Dalnetix.AdminTool.BLL;
using Welvolor.Dalnetix.AdminTool.VO.OrgStructManager;
using Welvolor.Dalnetix.AdminTool.BLL.OrgStructManager;
using Welvolor.Dalnetix.AdminTool.VO.DBGen;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using System.Linq;
using BEOrgUnitVO = Welvolor.Dalnetix.AdminTool.VO.UsrManager.BEOrgUnitVO;
using OrgUnitVO = Welvolor.Dalnetix.AdminTool.VO.OrgStructManager.OrgUnitVO;
using OrgUnitBO = Welvolor.Dalnetix.AdminTool.BLL.OrgStructManager.OrgUnitBO;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    /// <summary>
    /// Provides the BO operations on Users.
    /// </summary>
    public static class UserBOServer
    {
        #region Public Methods

        public static List<UserDBGenVO> ListUsersForDBGenOptimization()
        {
            try
            {             
                List<UserDBGenVO> result = new List<UserDBGenVO>();

                // All three lists are fetched up front so the loop below queries no data source.
                List<UserVO> users = TelsaVio.Core.Objects.UserBO.ListForAT(true);
                List<BEOrgUnitVO> userOrgUnitAssign = OrgUnitBO.Instance.GetOrgUnitAssignments(true);
                List<OrgUnitVO> orgUnits = OrgUnitBO.Instance.ListOrgUnits(true);


                foreach (UserVO user in users)
                {
                    UserDBGenVO vo = new UserDBGenVO(user.Id);
                    vo.PersonId = user.Person.Id;
                    vo.PersonSortname = user.Person.SortName;
                    vo.Login = user.LoginName;
                    vo.PersonTypeId = user.Person.Type.Id;

                    vo.OrgUnits = new List<Guid>();

                    // Assignments are matched on PersonId, not on the user id, so users sharing a
                    // person get the same units.
                    foreach(BEOrgUnitVO o in userOrgUnitAssign.Where(x => x.PersonId == vo.PersonId))
                    {
                        // An assignment whose org unit is absent from the loaded list adds nothing
                        // to the row.
                        OrgUnitVO ou = orgUnits.FirstOrDefault(x => x.Id == o.OrgUnit.Id);
                        if (ou != null)
                        {
                            vo.OrgUnits.Add(ou.Id);
                            // Names build up with a trailing space, e.g. units "A" then "B" give
                            // "A B "; a null starting value concatenates as empty.
                            vo.OrgUnitsName = vo.OrgUnitsName + ou.Name + " ";
                        }
                    }

                    // Every user yields a row, even one with no assignments, which keeps an empty
                    // OrgUnits list.
                    result.Add(vo);
                }                           

                return result;                   
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        #endregion


    }
}
