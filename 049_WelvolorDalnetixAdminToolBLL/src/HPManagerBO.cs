/*
 * Builds the admin tool's message, layout and link view objects from the HPmessage, HPlayout and
 * HPlink business objects, converting each one through HPManagerFactory. The list and detail
 * methods share one shape: load, convert, then, when the caller's flag is set, replace the result
 * with what RequestObjectContainer returns for it. Message details also gather their buttons from
 * the full button list. Every failure, including one thrown by the factory or by
 * RequestObjectContainer, is rethrown as a BusinessException holding the original message and
 * exception.
 */
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.HPManager;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class HPManagerBO
    {
        /// <summary>
        /// Single instance, created on the first read of Instance; the private constructor blocks
        /// any other construction.
        /// </summary>
        private static HPManagerBO instance;
        public static HPManagerBO Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new HPManagerBO();
                }
                return instance;
            }
        }
        private HPManagerBO()
            : base()
        {
        }

        public List<HPMessageVO> ListMessages(Boolean pApplyRPEData)
        {
            try
            {
                List<HPMessageVO> returnList = new List<HPMessageVO>();
                HPmessageBO messageBO = new HPmessageBO();
                // The result of listAll is turned into an HPmessageVO array through
                // ToArray(typeof(HPmessageVO)) and then copied into a typed list, so it can be
                // iterated as HPmessageVO.
                List<HPmessageVO> _allMessages = new List<HPmessageVO>((HPmessageVO[])messageBO.listAll().ToArray(typeof(HPmessageVO)));

                foreach (HPmessageVO message in _allMessages)
                {
                    returnList.Add(
                            HPManagerFactory.CreateHPMessageVO(message)
                        );
                }
                if (pApplyRPEData)
                {
                    // The converted list is replaced, not updated in place, by the list that is
                    // returned.
                    returnList = RequestObjectContainer.ApplyChangesToList(returnList);
                }
                return returnList;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public HPMessageVO GetMessageForDetail(Guid pMessageId, Boolean pApplyRPEData)
        {
            try
            {
                HPmessageBO messageBO = new HPmessageBO();
                // The VO starts with only the id. It is passed to find, and the same object is
                // then handed to the factory, so the conversion sees whatever find set on it.
                HPmessageVO message = new HPmessageVO(pMessageId);
                messageBO.find(message, true);
                
                HPMessageVO returnVO = HPManagerFactory.CreateHPMessageVO(message);
              

                if (pApplyRPEData)
                {
                    returnVO = RequestObjectContainer.ApplyChangesToItem(returnVO);
                }
                // The whole button list is loaded, converted and run through ApplyChanges with the
                // flag before the MessageId filter, so the filter compares against the values
                // ApplyChanges yields. For example, with 50 buttons of which 3 belong to this
                // message, all 50 are converted and only those 3 are kept.
                returnVO.Buttons = HPMsgButtonBO.List()
                    .Select(button => HPManagerFactory.CreateMsgButton(button))
                    .ApplyChanges(pApplyRPEData)
                    .Where(button => button.MessageId == message.Id)
                    .ToList();
                return returnVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<HPLayoutVO> ListLayouts(Boolean pApplyRPEData)
        {
            try
            {
                List<HPLayoutVO> returnList = new List<HPLayoutVO>();

                foreach (HPlayoutVO item in HPlayoutBO.listAll())
                {
                    returnList.Add(HPManagerFactory.CreateHPLayoutVO(item));
                }

                if (pApplyRPEData)
                {
                    returnList = RequestObjectContainer.ApplyChangesToList(returnList);
                }
                return returnList;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<HPLayoutVO> FindForUser(Guid UserId, bool applyRPE)
        {
            try
            {
                // The qualified name picks the TelsaVio.Core.Values user type for findForUser; the
                // layouts found are converted one by one with the same factory as ListLayouts.
                List<HPLayoutVO> layouts = HPlayoutBO.findForUser(new TelsaVio.Core.Values.UserVO(UserId)).Select(lay => HPManagerFactory.CreateHPLayoutVO(lay)).ToList();
                if (applyRPE)
                {
                    layouts = RequestObjectContainer.ApplyChangesToList(layouts);
                }
                return layouts;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        public HPLayoutVO GetLayoutForDetail(Guid pLayoutId, Boolean pApplyRPEData)
        {
            try
            {
                // Same load-by-id pattern as GetMessageForDetail: the id-only VO is filled by find
                // and then converted.
                HPlayoutBO layoutBO = new HPlayoutBO();
                HPlayoutVO item = new HPlayoutVO(pLayoutId);
                layoutBO.find(item, true);

                HPLayoutVO returnVO = HPManagerFactory.CreateHPLayoutVO(item);
                if (pApplyRPEData)
                {
                    returnVO = RequestObjectContainer.ApplyChangesToItem(returnVO);
                }
                return returnVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<HPLinkVO> ListLinks(Boolean pApplyRPEData)
        {
            try
            {
                List<HPLinkVO> returnList = new List<HPLinkVO>();


                // The link VO is named with its full welvolor.dalnetix.Core.Values namespace,
                // which is not among the imports.
                foreach (welvolor.dalnetix.Core.Values.HPlinkVO item in HPlinkBO.listAll())
                {
                    returnList.Add(HPManagerFactory.CreateHPLinkVO(item));
                }

                if (pApplyRPEData)
                {
                    returnList = RequestObjectContainer.ApplyChangesToList(returnList);
                }
                return returnList;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Mirrors GetLayoutForDetail for links; unlike GetMessageForDetail, no child items are
        /// attached.
        /// </summary>
        public HPLinkVO GetLinkForDetail(Guid pLinkId, Boolean pApplyRPEData)
        {
            try
            {
                HPlinkBO linkBO = new HPlinkBO();
                welvolor.dalnetix.Core.Values.HPlinkVO item = new welvolor.dalnetix.Core.Values.HPlinkVO(pLinkId);
                linkBO.find(item, true);

                HPLinkVO returnVO = HPManagerFactory.CreateHPLinkVO(item);
                if (pApplyRPEData)
                {
                    returnVO = RequestObjectContainer.ApplyChangesToItem(returnVO);
                }
                return returnVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
