/*
 * Builds flat report rows for the admin tool's report generator from core value objects: cost
 * centre groups, cost centres, questionnaires, users, dynamic field rights, HPmessageVO messages
 * and budget assignments. It also turns a few admin tool objects back into budget, budget period
 * and org unit value objects. Every method is a static mapping with no shared state. All except
 * the territory mapping return null for a null input; the territory mapping returns an empty list
 * instead. The two questionnaire methods first parse the questionnaire XML through
 * QuestionaireCreatorHelper.parseQuestionaire, then expand the parsed structure into one row per
 * answer or per list item.
 */
using System;
using System.Collections.Generic;

using Welvolor.Dalnetix.AdminTool.VO.ReportGenerator;
using Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator;
using Welvolor.Dalnetix.AdminTool.BLHelper;
using Welvolor.Dalnetix.AdminTool.BLL.ProfilesEditor;
using dalnetix.Core.Values.Budget;
using TelsaVio.Core.Values;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class ReportGeneratorFactory
    {
        public static CostCenterGroupVO CreateCCGroupVO(TelsaVio.Core.Values.Finance.CostCenterGroupVO proxyObject)
        {
            if (proxyObject == null) { return null; }
            Welvolor.Dalnetix.AdminTool.VO.ReportGenerator.CostCenterGroupVO ATVO = new CostCenterGroupVO();
            ATVO.Id = proxyObject.Id;
            // Id and caption are copied. Type is set only when No equals one of the two codes
            // tested below; otherwise it keeps the value a new CostCenterGroupVO starts with.
            ATVO.Name = proxyObject.Caption;            
            if (proxyObject.No == "PERSNO1")
            {
                ATVO.Type = CostCenterGroupVO.GrpType.Cost;
            }
            if (proxyObject.No == "LEK01")
            {
                ATVO.Type = CostCenterGroupVO.GrpType.Component;
            }
            return ATVO;
        }

        public static QuestionaireReportItemVO CreateQuestionairesReportVO(TelsaVio.Core.Values.StdQuestionaireVO proxyObject)
        {
            if (proxyObject == null) {return null; }
            Welvolor.Dalnetix.AdminTool.VO.ReportGenerator.QuestionaireReportItemVO VOAT = new QuestionaireReportItemVO();
            // Activity types, person types and specializations are reduced to their name strings
            // and appended to the row's lists in source order.
            foreach (ActivityTypeVO actTypeVO in proxyObject.ActivityTypes)
            {
                VOAT.ActTypes.Add(actTypeVO.TypeName);
            }
            foreach (PersonTypeVO persTypeVO in proxyObject.GenericTypes)
            {
                VOAT.PersTypes.Add(persTypeVO.TypeName);
            }
            foreach (SpecializationVO specTypeVO in proxyObject.Specializations)
            {
                VOAT.SpecTypes.Add(specTypeVO.SpecializationName);
            } 
            VOAT.Name = proxyObject.Name;
            VOAT.Key = proxyObject.Key;
            VOAT.Description = proxyObject.Description;
            VOAT.DateFrom = proxyObject.DateActiveFrom;
            VOAT.DateTo = proxyObject.DateActiveTo;
            return VOAT;
        }

        public static UserGroupReportItemVO CreateUserGroupReportVO(Welvolor.Dalnetix.AdminTool.VO.UserGroupVO originalObject)
        {
            if (originalObject == null) { return null; }
            UserGroupReportItemVO proxyObject = new UserGroupReportItemVO();

            // Only the group and user names are kept; the variable named proxyObject here is the
            // new report row, not an input.
            proxyObject.Group = originalObject.Group.Name;
            proxyObject.Name = originalObject.User.Name;

            return proxyObject;

        }

        public static UserDetailReportItemVO CreateUserDetailReportVO(TelsaVio.Core.Values.UserVO proxyObject)
        {
            if (proxyObject == null) { return null; }
            UserDetailReportItemVO VOAT = new UserDetailReportItemVO();
            VOAT.BU = proxyObject.BUName;
            VOAT.OrgUnit = proxyObject.Person.OrgUnits_DisplayName;
            VOAT.CardNumber = proxyObject.Details.CreditCardNo;
            VOAT.LicenseNumber = proxyObject.Details.CarLicenceNo;
            VOAT.LoginName = proxyObject.LoginName;
            // Manager is filled from the inner Manager of Person.Manager only when Person.Manager
            // is set; otherwise the row's Manager stays unset.
            if (proxyObject.Person.Manager != null)
            {
                VOAT.Manager = proxyObject.Person.Manager.Manager.PrintName;
            }
            VOAT.Name = proxyObject.Person.PrintName;
            VOAT.PersonalNumber = proxyObject.Details.PersonalNo;
            VOAT.Type = proxyObject.Person.Type.TypeName;
            return VOAT;
        }

        /// <summary>
        /// Same user mapping as the detail row, without the card, licence, login or personal
        /// numbers.
        /// </summary>
        public static OrgUnitReportItemVO CreateOrgUnitReportVO(TelsaVio.Core.Values.UserVO proxyObject)
        {
            if (proxyObject == null) { return null; }
            OrgUnitReportItemVO VOAT = new OrgUnitReportItemVO();
            VOAT.BU = proxyObject.BUName;
            VOAT.OrgUnit = proxyObject.Person.OrgUnits_DisplayName;
            if (proxyObject.Person.Manager != null)
            {
                VOAT.Manager = proxyObject.Person.Manager.Manager.PrintName;
            }
            VOAT.Name = proxyObject.Person.PrintName;
            VOAT.Type = proxyObject.Person.Type.TypeName;
            return VOAT;
        }

        public static ProfilesReportItemVO CreateProfilesReportVO(Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor.DFItemVO profileItem)
        {
            if (profileItem == null) { return null; }
            ProfilesReportItemVO VOAT = new ProfilesReportItemVO();
            // The item's name, RPE_Type and RPE_ListValues are kept as they stand.
            VOAT.Item = profileItem.Name;
            VOAT.Type = profileItem.RPE_Type;
            VOAT.Values = profileItem.RPE_ListValues;
            return VOAT;
        }

        public static GroupsToBUReportItemVO CreateGroupsToBUReportVOs(TelsaVio.Core.Values.DynFldRightVO proxyObject, List<TelsaVio.Core.Values.DynFldRightVO> proxyObjects)
        {
            if (proxyObject == null) { return null; }
            GroupsToBUReportItemVO VOAT = new GroupsToBUReportItemVO();
            // Group starts as the right's own group caption, and the loop below rewrites it when
            // that group has a parent.
            VOAT.Group = proxyObject.Group.Caption;
            VOAT.OrgUnit = proxyObject.OrgUnit.OrgUnitName;
            VOAT.Right = proxyObject.Right.Right.ToString();
            // Scans all rights for one whose group id equals this group's parent id. On a match,
            // the own caption moves to Subgroup and the parent's caption becomes Group. With
            // several matches the last one wins; with no parent or no match, Subgroup stays unset.
            // Example: group Sales whose parent Region appears in the list gives Group Region and
            // Subgroup Sales.
            foreach (TelsaVio.Core.Values.DynFldRightVO rightVO in proxyObjects)
            {
                if (proxyObject.Group.ParentGroup != null)
                {
                    if (proxyObject.Group.ParentGroup.Id == rightVO.Group.Id)
                    {
                        VOAT.Subgroup = proxyObject.Group.Caption;
                        VOAT.Group = rightVO.Group.Caption;
                    }
                }
            }
            return VOAT;
        }

        public static CostCentersReportItemVO CreateCostCenterReportVO(TelsaVio.Core.Values.Finance.CostCenterVO proxyObject)
        {
            if (proxyObject == null) { return null; }
            CostCentersReportItemVO newVOAT = new CostCentersReportItemVO();
            // Copies caption, number and validity dates, and flattens the cost centre's group to
            // its caption.
            newVOAT.Name = proxyObject.Caption;
            newVOAT.Number = proxyObject.No;
            newVOAT.Group = proxyObject.Group.Caption;
            newVOAT.ValidFrom = proxyObject.ValidFrom;
            newVOAT.ValidTo = proxyObject.ValidTo;
            return newVOAT;
        }

        public static List<QuestionAnswerReportItemVO> CreateQuestionsAnswersReportVO(TelsaVio.Core.Values.StdQuestionaireVO proxyObject)
        {
            if (proxyObject == null) { return null; }
            // Each answer of each parsed question yields one row, so a question with no answers
            // contributes no rows.
            List<QuestionAnswerReportItemVO> resultList = new List<QuestionAnswerReportItemVO>();
            QuestionaireVO VOAT = new QuestionaireVO();
            VOAT.XmlData = proxyObject.XmlData;
            VOAT = QuestionaireCreatorHelper.parseQuestionaire(VOAT);
            // cnt is the 1-based question number used in every row's Question text.
            int cnt = 0;
            foreach (QuestionVO question in VOAT.Questions)
            {
                cnt++;
                string addNoteToQuestion = string.Empty;
                // Position note: a lone question gets "First and only"; otherwise index 0 gets
                // "First", the last index gets "Final", and middle questions get none.
                if (VOAT.Questions.Count == 1)
                {
                    addNoteToQuestion = "First and only";
                }
                else
                {
                    if (VOAT.Questions.IndexOf(question) == 0)
                    {
                        addNoteToQuestion = "First";
                    }
                    else
                    {
                        if (VOAT.Questions.IndexOf(question) == (VOAT.Questions.Count-1))
                        {
                            addNoteToQuestion = "Final";
                        }
                    }
                }
                foreach (AnswerVO answer in question.Answers)
                {
                    QuestionAnswerReportItemVO VOAT2 = new QuestionAnswerReportItemVO();
                    VOAT2.Questionaire = proxyObject.Key + " (" + proxyObject.Description + ")";
                    VOAT2.Question = "Question " + cnt.ToString() + ": " + question.Name;
                    // The position note is cleared after the first answer row, so only that row of
                    // the question carries it.
                    if (addNoteToQuestion != string.Empty)
                    {
                        VOAT2.QuestionNote = addNoteToQuestion;
                        addNoteToQuestion = string.Empty;
                    }
                    VOAT2.Mandatory = (question.IsMandatory) ? "yes" : "no";
                    // ProfileLink joins the names of the question's target fields with ", ", with
                    // no separator after the last one. A field with no name is looked up through
                    // ProfilesEditorBO. That name is written back into the parsed item, so later
                    // answer rows of the same question reuse it without another lookup.
                    foreach (Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor.DFItemVO item in question.TargetDynFields)
                    {
                        if (string.IsNullOrEmpty(item.Name))
                        {
                            item.Name = ProfilesEditor.ProfilesEditorBO.Instance.GetItemForDetail(item.Id, Guid.Empty, false).Name;
                        }
                        VOAT2.ProfileLink = VOAT2.ProfileLink + item.Name;
                        if (question.TargetDynFields.IndexOf(item) != (question.TargetDynFields.Count - 1))
                        {
                            VOAT2.ProfileLink = VOAT2.ProfileLink + ", ";
                        }
                    }
                    VOAT2.Answer = answer.Name;
                    // For a non-final question whose NextQuestionId points to a question other
                    // than the immediately following one, QuestionNote becomes "Next question : "
                    // plus that name, replacing any position note on this row. Example: with
                    // questions A, B and C, and A pointing to C, every A row gets "Next question :
                    // C".
                    if (!question.IsFinal)
                    {
                        if (question.NextQuestionId != Guid.Empty)
                        {
                            foreach (QuestionVO question2 in VOAT.Questions)
                            {
                                if (question.NextQuestionId == question2.Id)
                                {
                                    if ((VOAT.Questions.IndexOf(question)+1) != (VOAT.Questions.IndexOf(question2)))
                                    {
                                        VOAT2.QuestionNote = "Next question : " + question2.Name;
                                    }
                                }
                            }
                        }
                    }
                    // A final answer is marked "Final". Otherwise the note is set only when
                    // NextQuestionId matches a parsed question, and its text uses the answer's own
                    // NextQuestionName rather than the matched question's name.
                    if (answer.IsFinal)
                    {
                        VOAT2.AnswerNote = "Final";
                    }
                    else
                    {
                        if(answer.NextQuestionId != Guid.Empty)
                        {
                            foreach (QuestionVO question2 in VOAT.Questions)
                            {
                                if (answer.NextQuestionId == question2.Id)
                                {
                                    VOAT2.AnswerNote = "Next question : " + answer.NextQuestionName;
                                }
                            }
                        }
                    }
                    resultList.Add(VOAT2);
                }
            }
            return resultList;
        }

        public static List<ListItemReportItemVO> CreateListItemsReportVO(TelsaVio.Core.Values.StdQuestionaireVO proxyObject)
        {
            if (proxyObject == null) { return null; }
            // Produces one row per item of each parsed list, tagged with the questionnaire key and
            // description and the list name; the questions are not read here.
            List<ListItemReportItemVO> resultList = new List<ListItemReportItemVO>();
            QuestionaireVO VOAT = new QuestionaireVO();
            VOAT.XmlData = proxyObject.XmlData;
            VOAT = QuestionaireCreatorHelper.parseQuestionaire(VOAT);

            foreach (ATListVO list in VOAT.Lists)
            {
                foreach (ATListItemVO item in list.Items)
                {
                    ListItemReportItemVO VOAT2 = new ListItemReportItemVO();
                    VOAT2.Questionaire = proxyObject.Key + " (" + proxyObject.Description + ")";
                    VOAT2.List = list.Name;
                    VOAT2.Item = item.Name;
                    resultList.Add(VOAT2);
                }
            }

            return resultList;
        }

        public static HPManagerReportItemVO CreateHPManagerReportVO(TelsaVio.Core.Values.HPmessageVO originalObject)
        {
            if (originalObject == null) { return null; }
            // The message fields are copied one to one into the report row.
            HPManagerReportItemVO proxyObject = new HPManagerReportItemVO();
            proxyObject.Author = originalObject.Author;
            proxyObject.Content = originalObject.Content;
            proxyObject.Description = originalObject.Description;
            proxyObject.Priority = originalObject.Priority;
            proxyObject.Submitter = originalObject.Submitter;
            proxyObject.Title = originalObject.Title;
            proxyObject.ValidFrom = originalObject.ValidFrom;
            proxyObject.ValidTo = originalObject.ValidTo;

            return proxyObject;
        }

        public static BudgetReportItemVO CreateBudgetReportVO(dalnetix.Core.Values.Budget.BudgetAssignmentVO originalObject)
        {
            if (originalObject == null) { return null; }
            // Budget, Period and User are reduced to their names, and State becomes its string
            // form.
            BudgetReportItemVO proxyObject = new BudgetReportItemVO
            {
                Amount = originalObject.Amount,
                Budget = originalObject.Budget.Name,
                CreatedDate = originalObject.CreatedDate,
                CreatedUser = originalObject.CreatedUser,
                Currency = originalObject.Currency,
                Period = originalObject.Period.Name,
                State = originalObject.State.ToString(),
                User = originalObject.User.UserName,
                ValidFrom = originalObject.ValidFrom,
                ValidTo = originalObject.ValidTo
            };

            return proxyObject;
        }

        public static BudgetVO CreateBudgetVO(Welvolor.Dalnetix.AdminTool.VO.Budget.BudgetVO voAT)
        {
            if (voAT == null)
            {
                return null;
            }

            // Only id, name and assignment count are carried over.
            BudgetVO vo = new BudgetVO();
            vo.Id = voAT.Id;
            vo.Name = voAT.Name;
            vo.AssignmentCount = voAT.AssignmentCount;
            return vo;
        }

        public static BudgetPeriodVO CreateBudgetPeriodVO(Welvolor.Dalnetix.AdminTool.VO.Budget.BudgetPeriodVO voAT)
        {
            if (voAT == null)
            {
                return null;
            }

            BudgetPeriodVO vo = new BudgetPeriodVO();

            vo.AssignmentCount = voAT.AssignmentCount;
            vo.Id = voAT.Id;
            vo.Name = voAT.Name;
            // Open dates are widened: a missing ValidFrom becomes DateTime.MinValue and a missing
            // ValidTo becomes DateTime.MaxValue, so an unset range maps to the widest possible
            // one.
            if (voAT.ValidFrom.HasValue)
            {
                vo.ValidFrom = voAT.ValidFrom.Value;
            }
            else
            {
                vo.ValidFrom = DateTime.MinValue;
            }

            if (voAT.ValidTo.HasValue)
            {
                vo.ValidTo = voAT.ValidTo.Value;
            }
            else
            {
                vo.ValidTo = DateTime.MaxValue;
            }

            return vo;
        }

        public static TelsaVio.Core.Values.OrgUnitVO CreateOrgUnitVO(Welvolor.Dalnetix.AdminTool.VO.Common.ATOrgUnitVO voAT)
        {
            if (voAT == null)
            {
                return null;
            }

            // Only the id and name go into the core org unit object.
            TelsaVio.Core.Values.OrgUnitVO vo = new TelsaVio.Core.Values.OrgUnitVO();

            vo.Id = voAT.Id;
            vo.OrgUnitName = voAT.Name;
            return vo;
        }

        /// <summary>
        /// One report row per field of the search configuration assigned to the org. unit; a
        /// missing configuration or field list gives no rows.
        /// </summary>
        public static List<TerritoryManagementReportItemVO> CreateTerritoryManagementReportVO(welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigOrgUnitVO proxyObject)
        {
            var items = new List<TerritoryManagementReportItemVO>();
            if (proxyObject?.Config?.Fields == null)
            {
                return items;
            }
            // Each field's hidden flag, fixed header, column position, edit flag, width and short
            // name are copied with the configuration caption, in the configuration's field order.
            foreach (var field in proxyObject.Config.Fields)
            {
                items.Add(new TerritoryManagementReportItemVO
                {
                    Config = proxyObject.Config.Caption,
                    Field = field.Caption,
                    Hidden = field.Hidden,
                    Fixed = field.FixedHeader,
                    Position = field.ColumnPositionIndex,
                    Edit = field.AllowEdit,
                    Width = field.Width,
                    ShortName = field.ShortName
                });
            }
            return items;
        }
    }
}
