/*
 * Serves gross-to-net data to the admin tool as view objects. The template, detail and
 * institution-chain methods resolve the service from the locator under the name G2NService on
 * every call, then map its results through G2NTemplateFactory. Template results then pass through
 * ApplyChanges or ApplyChangesToItem. Chain names come from the G2N module setting, and statuses
 * come from CoreDataBO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Objects;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract;
using Welvolor.Dalnetix.AdminTool.VO.G2N;
using welvolor.dalnetix.Core.Values.ModuleSettings;

namespace Welvolor.Dalnetix.AdminTool.BLL.CoreData
{
    public class Gross2NetBO : BaseBO
    {
        private static Gross2NetBO instance;

        private IG2NService Service { get; set; }

        /// <summary>
        /// Creates the single shared instance on first access. The protected constructor stops
        /// other callers from making their own.
        /// </summary>
        public static Gross2NetBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Gross2NetBO();
                }
                return instance;
            }
        }

        protected Gross2NetBO()
        {
            
        }

        /// <summary>
        /// pApplyRPEData goes to ApplyChanges, which runs on the mapped templates before ToList
        /// builds the result.
        /// </summary>
        public List<G2NTemplateVO> ListG2NTemplates(bool pApplyRPEData)
        {
            var service = Locator.Get<IG2NService>("G2NService");
            return service.GetTemplates()
                .Select(G2NTemplateFactory.CreateG2NTemplateVO)
                .ApplyChanges(pApplyRPEData)
                .ToList();
        }

        public G2NTemplateVO GetTemplateForDetail(Guid templateId)
        {
            var service = Locator.Get<IG2NService>("G2NService");
            var templateDetail = service.GetTemplateForDetail(templateId);
            return ApplyChangesToItem(G2NTemplateFactory.CreateG2NTemplateDetailVO(templateDetail));
        }

        public List<InstitutionChainVO> ListInstitutionChains(DateTime? from, DateTime? to)
        {
            var service = Locator.Get<IG2NService>("G2NService");
            return service.GetInstitutionChains(from, to)
                .Select(G2NTemplateFactory.CreateInstitutionChain)
                .ToList();
        }

        public List<string> ListChains()
        {
            var setting = new G2NModuleSetting();
            ModuleSettingBO boSetting = new ModuleSettingBO(setting);
            // When FindByKey returns false, callers get an empty list rather than null.
            if (boSetting.FindByKey(setting.SettingsKey))
            {
                return setting.Chains.ToList();
            }
            return new List<string>();
        }

        public List<TypeVO> ListStatus()
        {
            return CoreDataBO.Instance.ListTypes(TypeGroupVO.TypeGroup.UserCyclePlanStatus, Guid.Empty, true);
        }
    }
}
