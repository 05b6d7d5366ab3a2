/*
 * Maps the core notification templates into admin-tool template values, either as a full list or
 * one by id. Each copies the Key, puts the core template text into Text and sets the type id when
 * a type is present. Both reads can pass their result through the base class's change application
 * and wrap any failure in a BusinessException carrying the original message.
 */
using Welvolor.Dalnetix.AdminTool.VO.ClientNotifications;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL.ClientNotifications
{
    public class ClientNotificationsBO : BaseBO
    {
        private static ClientNotificationsBO instance;

        public static ClientNotificationsBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ClientNotificationsBO();
                }
                return instance;
            }
        }

        protected ClientNotificationsBO() { }

        public List<NotificationTemplateVO> ListTemplates(bool pApplyRPEData)
        {
            try
            {
                List<NotificationTemplateVO> templates = new List<NotificationTemplateVO>();
                foreach (welvolor.dalnetix.Core.Values.NotificationTemplateVO a in welvolor.dalnetix.Core.Objects.NotificationTemplateBO.List())
                {

                    // Text comes from Template. TypeId keeps its default when the core template
                    // has no type.
                    NotificationTemplateVO vo = new NotificationTemplateVO(a.Id);
                    vo.Key = a.Key;
                    vo.Text = a.Template;
                    if (a.Type != null)
                        vo.TypeId = a.Type.Id;

                    templates.Add(vo);
                }

                if (pApplyRPEData)
                    templates = this.ApplyChangesToList<NotificationTemplateVO>(templates, null);

                return templates;

            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        public NotificationTemplateVO GetTemplateForDetail(bool pApplyRPEData, Guid pTempId)
        {
            try
            {
                welvolor.dalnetix.Core.Objects.NotificationTemplateBO n = new welvolor.dalnetix.Core.Objects.NotificationTemplateBO();
                // find loads the record by id into n.Values, and the result is built from those
                // values the same way list entries are.
                n.find(pTempId);
                NotificationTemplateVO templates = new NotificationTemplateVO(n.Values.Id);
                templates.Key = n.Values.Key;
                templates.Text = n.Values.Template;
                if (n.Values.Type != null)
                {
                    templates.TypeId = n.Values.Type.Id;
                }
                // Unlike the list case, a single template goes through ApplyChangesToItem with no
                // id argument.
                if (pApplyRPEData)
                    templates = this.ApplyChangesToItem(templates);

                return templates;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }
    }
}
