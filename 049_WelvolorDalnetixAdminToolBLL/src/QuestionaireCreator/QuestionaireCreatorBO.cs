/*
 * Reads standard questionnaire records, print templates, type lists and system settings, and turns
 * them into admin-tool view objects, mostly through QuestionaireCreatorFactory. Several lookups,
 * when asked, then pass their results through the ApplyChangesToList or ApplyChangesToItem helpers
 * called on this object, or through RequestObjectContainer, before returning them. Callers reach
 * one shared object through Instance. Every public method catches any exception and rethrows it as
 * a BusinessException that keeps the original message and inner exception, so callers only need to
 * handle that one type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator;
using dalnetix.Data.Sql;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Core.Objects;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using Welvolor.Dalnetix.AdminTool.BLL.CoreData;
using Welvolor.Dalnetix.AdminTool.RPE;
using TelsaVio.Data.Sql;
using Welvolor.Dalnetix.AdminTool.BLL.ProfilesEditor;
using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
using TypeGroupVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeGroupVO;


namespace Welvolor.Dalnetix.AdminTool.BLL.QuestionaireCreator
{
    public class QuestionaireCreatorBO : BaseBO
    {
        /// <summary>
        /// Stays null until Instance is first read, then holds the object that every later read
        /// returns.
        /// </summary>
        private static QuestionaireCreatorBO instance;

        public static QuestionaireCreatorBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new QuestionaireCreatorBO();
                }
                return instance;
            }
        }

        /// <summary>
        /// Protected, so outside code goes through Instance while subclasses can still construct
        /// the object.
        /// </summary>
        protected QuestionaireCreatorBO()
        {

        }

        /// <summary>
        /// A null pBU fails when its Id is read, and that failure surfaces as a BusinessException
        /// like any other error.
        /// </summary>
        public List<QuestionaireVO> GetQuestionairesByDate(ATOrgUnitVO pBU, DateTime pDateFrom, DateTime pDateTo, bool pApplyRPEData)
        {
            try
            {
                List<QuestionaireVO> lATQuestionaireList = new List<QuestionaireVO>();
                List<StdQuestionaireVO> lStdQuestionaireVOList = StdQuestionaireBO.listByDate(pBU.Id, pDateFrom, pDateTo);
                foreach (StdQuestionaireVO lStdQuestionaireVO in lStdQuestionaireVOList)
                {
                    // List entries are built with true and no type lists, unlike the detail
                    // lookup, which passes false plus the questionnaire and screen type lists.
                    QuestionaireVO lATQuestionaireVO = QuestionaireCreatorFactory.CreateATQuestionaireVO(lStdQuestionaireVO, true, null, null);
                    lATQuestionaireList.Add(lATQuestionaireVO);
                }

                if (pApplyRPEData)
                {
                    // When the flag is set, the overlay runs once over the finished list rather
                    // than per item.
                    lATQuestionaireList = this.ApplyChangesToList<QuestionaireVO>(lATQuestionaireList, null);
                }

                return lATQuestionaireList;
            }
            catch (Exception lEx)
            {
                throw new BusinessException(lEx.Message, lEx);
            }
        }

        public QuestionaireVO GetQuestionaireForDetail(Guid pId, bool pApplyRPEData)
        {
            try
            {
                StdQuestionaireBO lStdQuestionaireBO = new StdQuestionaireBO();
                // When findWithoutLoad returns false, the record stays null and is still handed to
                // the factory and to PresentationBO below.
                StdQuestionaireVO lStdQuestionaireVO = lStdQuestionaireBO.findWithoutLoad(pId) ? lStdQuestionaireBO.Values : null;

                List<TypeVO> lQuestionaireTypeVOList = CoreDataBO.Instance.ListTypes(TypeGroupVO.TypeGroup.QuestionaireType, Guid.Empty, true);
                List<TypeVO> lScreenTypeVOList = CoreDataBO.Instance.ListTypes(TypeGroupVO.TypeGroup.ScreenType, Guid.Empty, true);

                QuestionaireVO lATQuestionaireVO = QuestionaireCreatorFactory.CreateATQuestionaireVO(lStdQuestionaireVO, false, lQuestionaireTypeVOList, lScreenTypeVOList);

                // A missing questionnaire still yields an object, an empty one carrying only the
                // requested Id, so the optional overlay step and the presentation assignment
                // always have something to work on.
                if (lATQuestionaireVO == null)
                {
                    lATQuestionaireVO = new QuestionaireVO();
                    lATQuestionaireVO.Id = pId;
                }

                if (pApplyRPEData)
                {
                    lATQuestionaireVO = this.ApplyChangesToItem<QuestionaireVO>(lATQuestionaireVO);
                }

                // Get Presentation for questionaire
                welvolor.dalnetix.Core.Values.CLM.PresentationVO lPresentationVO = PresentationBO.GetForQuestionaire(lStdQuestionaireVO);

                // The presentation is only passed to RequestObjectContainer when the flag is set
                // and the factory produced one, so a null presentation stays null.
                var lQuestionairePresentationVO = CLMFactory.CreatePresentationVO(lPresentationVO);
                if (pApplyRPEData && lQuestionairePresentationVO != null)
                {
                    lQuestionairePresentationVO = RequestObjectContainer.ApplyChangesToItem(lQuestionairePresentationVO);
                }

                // Assigned after ApplyChangesToItem so the presentation lands on the object that
                // method returned.
                lATQuestionaireVO.Presentation = lQuestionairePresentationVO;

                return lATQuestionaireVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<QuestionairePickerDto> GetQuestionairePickList()
        {
            try
            {
                // Uses the single-argument CreateATQuestionaireVO overload as a method group; the
                // overlay is applied unconditionally here, since this method takes no flag.
                List<QuestionaireVO> lStdQuestionaireVOList = StdQuestionaireBO.listAll().Select(QuestionaireCreatorFactory.CreateATQuestionaireVO).ToList();
                lStdQuestionaireVOList = this.ApplyChangesToList<QuestionaireVO>(lStdQuestionaireVOList, null);

                return lStdQuestionaireVOList.Select(QuestionaireCreatorFactory.CreateQuestionairePickerDto).ToList();
            }
            catch (Exception lEx)
            {
                throw new BusinessException(lEx.Message, lEx);
            }
        }

        public List<string> ListSpecKeys()
        {
            try
            {
                List<string> lResult = new List<string>();
                // Yields the names of the StdQuestionaireBO.ListSpecKey members in the order of
                // their underlying values; the result is just the names, not the values.
                foreach (var lValue in Enum.GetValues(typeof(StdQuestionaireBO.ListSpecKey)))
                    lResult.Add(lValue.ToString());
                return lResult;
            }
            catch (Exception lEx)
            {
                throw new BusinessException(lEx.Message, lEx);
            }
        }

        public List<string> ListTypes()
        {
            try
            {
                var lList = ProfilesEditorBO.Instance.GetDFTypes();

                VO.SettingsVO lSettingsVO = SettingsBO.Instance.FindByKey("USING_CLM");
                // CLM is added only when the USING_CLM setting exists and its value parses to 1; a
                // missing setting skips it, and a non-numeric value makes int.Parse throw, which
                // ends as a BusinessException.
                if (lSettingsVO != null && int.Parse(lSettingsVO.Value) == 1)
                {
                    lList.Add("CLM");
                }
                return lList;
            }
            catch (Exception lEx)
            {
                throw new BusinessException(lEx.Message, lEx);
            }
        }

        public List<string> ListCorrespondingDFTypes(string pQuestionTypeString)
        {
            try
            {
                // CLM has no corresponding types, so an empty list is returned without calling
                // mapDFTypes.
                if (pQuestionTypeString == "CLM")
                    return new List<string>();

                return DynFldItemBO.mapDFTypes(pQuestionTypeString);
            }
            catch (Exception lEx)
            {
                throw new BusinessException(lEx.Message, lEx);
            }
        }

        public int GetMaxVisitCount()
        {
            try
            {
                SystemInfoBO lSystemInfo = new SystemInfoBO();
                // load must run first so that Values holds the stored system information before
                // CR_MaxVisitCount is read.
                lSystemInfo.load();
                return lSystemInfo.Values.CR_MaxVisitCount;
            }
            catch (Exception lEx)
            {
                throw new BusinessException(lEx.Message, lEx);
            }
        }

        public List<QuestionaireTemplateVO> ListTemplates(bool pApplyRPEData)
        {
            try
            {
                List<QuestionaireTemplateVO> lResult = new List<QuestionaireTemplateVO>();
                List<welvolor.dalnetix.Core.Values.STDQPrintTemplateVO> lTemplateList = STDQPrintTemplateBO.List();
                foreach (welvolor.dalnetix.Core.Values.STDQPrintTemplateVO lTemplate in lTemplateList)
                {
                    QuestionaireTemplateVO lQuestionaireTemplateVO = QuestionaireCreatorFactory.CreateTemplateVO(lTemplate);
                    lResult.Add(lQuestionaireTemplateVO);
                }

                // As in GetQuestionairesByDate, the overlay, when requested, runs once over the
                // complete converted list.
                if (pApplyRPEData)
                {
                    lResult = this.ApplyChangesToList<QuestionaireTemplateVO>(lResult, null);
                }
                return lResult;
            }
            catch (Exception lEx)
            {
                throw new BusinessException(lEx.Message, lEx);
            }
        }

        public List<TypeVO> ListQuestionaireTypes(bool ApplyRpe)
        {
            try
            {
                // The caller's flag is passed straight through, whereas GetQuestionaireForDetail
                // always asks CoreDataBO for the overlaid type list.
                return CoreDataBO.Instance.ListTypes(TypeGroupVO.TypeGroup.QuestionaireType, Guid.Empty, ApplyRpe);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<QuestionItemVO> ListQuestionsByTypeOfRelatedActivity(Guid id)
        {
            try
            {
                var list = StdQuestionDO.Instance.ListQuestionsByTypeOfRelatedActivity(id);
                var toReturn = new List<QuestionItemVO>();
                foreach (StdQuestionVO questionVO in list)
                {
                    // Only each question's Id is carried over; the order returned by StdQuestionDO
                    // is kept and an empty result gives an empty list.
                    toReturn.Add(new QuestionItemVO(questionVO.Id));
                }

                return toReturn;
            }
            catch(Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }
    }
}
