/*
 * Builds a TOProcess for the state machine from a transfer order. It carries over the DTO, audit
 * data and confirmation key, can attach full template detail, and seeds ActiveStates with either
 * the model's initial state or the order's stored state. The DAOs and helper are set as properties
 * and must be assigned before CreateProcess is called.
 */
using Welvolor.FilterChain;
using Welvolor.Notification;
using Welvolor.StateMachine;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Notification;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Dto;
using Dalnetix.TOrder.Service.Dto.Helper;
using Dalnetix.TOrder.Service.Helper;
using Dalnetix.TransferOrder.Common;
using Spring.Data.NHibernate.Support;
using Spring.Util;
using System;
using System.Linq;



namespace Dalnetix.TOrder.Service.StateMachine
{
    /// <summary>
    /// 状态机流程工厂
    /// </summary>
    public class ProcessFactory : IProcessFactory
    {
        public virtual IToInstanceDao ToInstanceDao { get; set; }
        public virtual IToTemplateDao ToTemplateDao { get; set; }
		public CreateOrderDtoHelper CreateOrderDtoHelper { get; set; }

        public virtual TOProcess CreateProcess(TransferOrderDto dto
            , GeoAuditInfoDto audit
            , Welvolor.StateMachine.IStateModel statemodel
            , bool loaddetail = true
            , string confirmationKey = null)
        {

            AssertUtils.ArgumentNotNull(dto, "transfer order");

            TOProcess process = new TOProcess();
            process.TO = dto;
            process.Id = dto.Id.ToString();
            process.Audit = audit;
            process.UserConfirmationKey = confirmationKey;

            TransferOrderDto todto = new TransferOrderDto();
            // For an existing order, the state comes from the persisted instance rather than from
            // the incoming DTO. If no instance is found, todto stays a new empty TransferOrderDto.
            // An order with an empty Id uses its own DTO.
            if (dto.Id != Guid.Empty)
            {
                ToInstance to = ToInstanceDao.Find(dto.Id, false);
                if (to != null)
                {
                    todto = CreateOrderDtoHelper.CreateOrderDto(to, false, false, false); 
                }
            }
            else
            {
                todto = dto;
            }
            if (loaddetail)
            {
                // The template is attached to the incoming dto, not to todto. dto.Institution must
                // be non-null here, because the filter reads its SpecialOffersItems and Id.
                ToTemplate tt = ToTemplateDao.Find(dto.TemplateId, false);
                if (tt != null)
                {
                    var filter = new SpecialOffersSearchFilterDto()
                    {
                        DistributorId = dto.DistributorId,
                        Profiles = dto.Institution.SpecialOffersItems,
                        TemplateId = dto.TemplateId,
                        InstitutionId = dto.Institution.Id
                    };

                    dto.Template = CreateOrderDtoHelper.CreateTemplateDto(tt, true, true, true, false, false, filter, dto.Date);
                }
            }

            //从头从头开始
            if (todto.State == null || todto.State.Id == Guid.Empty)
            {
                // First throws if no state in the model has IsInitialState set. The stored state
                // Guid is added as a string, matching the string Ids used in ActiveStates.
                process.ActiveStates.Add(statemodel.States.First(x => x.IsInitialState).Id);
            }
            else
            {
                //继续继续，状态机内会自行查找状态;
                process.ActiveStates.Add(todto.State.Id.ToString());
            }

            return process;
        }
    }
}
