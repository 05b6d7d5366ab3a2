/*
 * Converts gross-to-net contract DTOs into admin tool VOs. CreateG2NTemplateVO copies only a
 * template's header fields. CreateG2NTemplateDetailVO also maps the template's items, privileges,
 * chains and boundaries, stamping each child with the DTO's templateId so that all children point
 * at the parent being built. CreateInstitutionChain maps a single institution chain record.
 */
using System.Collections.Generic;
using Dalnetix.GrossToNet.Contract.Dto;
using Welvolor.Dalnetix.AdminTool.VO.G2N;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class G2NTemplateFactory
    {
        /// <summary>
        /// The Id comes from template.Id, the type from idType23, and StateId goes into ID_STATE;
        /// no child collections are filled.
        /// </summary>
        public static G2NTemplateVO CreateG2NTemplateVO(G2NTemplateDto template)
        {
            if (template == null)
                return null;

            return new G2NTemplateVO
            {
                Id = template.Id,
                Name = template.Name,
                TypeId = template.idType23,
                IsDynamic = template.IsDynamic,
                ValidFrom = template.ValidFrom,
                ValidTo = template.ValidTo,
                ID_STATE = template.StateId,
                Note = template.Note,
            };

        }

        /// <summary>
        /// The detail DTO names the template by templateId, not Id, and that value is reused for
        /// every child below.
        /// </summary>
        public static G2NTemplateVO CreateG2NTemplateDetailVO(G2NTemplateDetailDto templateDto)
        {
            if (templateDto == null)
            {
                return null;
            }

            G2NTemplateVO vo = new G2NTemplateVO(templateDto.templateId);
            vo.Name = templateDto.Name;
            vo.TypeId = templateDto.TypeId;
            vo.IsDynamic = templateDto.IsDynamic;
            vo.ValidFrom = templateDto.ValidFrom;
            vo.ValidTo = templateDto.ValidTo;
            vo.ID_STATE = templateDto.StateId;
            vo.Note = templateDto.Note;


            // The variable is declared outside the loop, but a new item is created on each pass,
            // so every added entry is a distinct object.
            G2NTemplateItemVO templateItemVO = null;
            // Each DTO collection below is iterated directly and must be non-null; an empty one
            // adds nothing.
            foreach (G2NTemplateItemDto item in templateDto.TemplateItem)
            {
                templateItemVO = new G2NTemplateItemVO(item.Id);
                templateItemVO.TemplateId = templateDto.templateId;
                templateItemVO.Price = item.Price;
                // Product is dereferenced without a check, so each item must have one.
                templateItemVO.ProductId = item.Product.Id;
                templateItemVO.ValidFrom = item.ValidFrom;
                templateItemVO.ValidTo = item.ValidTo;
                templateItemVO.MaxBonus1 = item.MaxBonus1;
                templateItemVO.MaxBonus2 = item.MaxBonus2;
                templateItemVO.MinMargin1 = item.MinMargin1;
                templateItemVO.MinMargin2 = item.MinMargin2;
                if (vo.Boundary == null)
                {
                    vo.Boundary = new List<G2NTemplateBoundariesVO>();
                }
                // vo.Items is used without a null check, so G2NTemplateVO must supply that list
                // itself.
                vo.Items.Add(templateItemVO);
            }
            G2NTemplatePrivilegeVO templatePrivilegeVO = null;
            foreach (G2NTemplatePrivilegeDto item in templateDto.PrivilegeItem)
            {
                templatePrivilegeVO = new G2NTemplatePrivilegeVO(item.Id);
                templatePrivilegeVO.TemplateId = templateDto.templateId;
                templatePrivilegeVO.UserGroupId = item.UserGroupId;
                templatePrivilegeVO.ValidFrom = item.ValidFrom;
                templatePrivilegeVO.ValidTo = item.ValidTo;
                // The Privilege, Chain and Boundary lists are created on first use; when the DTO
                // has no entries for one of them, it stays as the VO holds it.
                if (vo.Privilege == null)
                {
                    vo.Privilege = new List<G2NTemplatePrivilegeVO>();
                }
                vo.Privilege.Add(templatePrivilegeVO);
            }
            G2NTemplateChainVO templateChainVO = null;
            foreach (G2NTemplateChainDto item in templateDto.ChainItem)
            {
                // The chain VO receives both its own Id and the template Id through its
                // constructor instead of a TemplateId setter.
                templateChainVO = new G2NTemplateChainVO(item.Id, templateDto.templateId);
                templateChainVO.ProfileValue = item.ProfileValue;
                templateChainVO.ValidFrom = item.ValidFrom;
                templateChainVO.ValidTo = item.ValidTo;
                if (vo.Chain == null)
                {
                    vo.Chain = new List<G2NTemplateChainVO>();
                }
                vo.Chain.Add(templateChainVO);
            }

            G2NTemplateBoundariesVO templateBoundariesVO = null;
            foreach (G2NTemplateBoundaryDto boundary in templateDto.Boundaries)
            {
                templateBoundariesVO = new G2NTemplateBoundariesVO(boundary.Id);
                templateBoundariesVO.TemplateId = templateDto.templateId;
                templateBoundariesVO.Bonus = boundary.Bonus;
                templateBoundariesVO.MinPercentage = boundary.MinPercentage;
                templateBoundariesVO.MinAmount = boundary.MinAmount;
                templateBoundariesVO.ValidFrom = boundary.ValidFrom;
                templateBoundariesVO.ValidTo = boundary.ValidTo;
                if (vo.Boundary == null)
                {
                    vo.Boundary = new List<G2NTemplateBoundariesVO>();
                }
                vo.Boundary.Add(templateBoundariesVO);
            }

            return vo;
        }

        /// <summary>
        /// There is no null check, so dto must be non-null; its five fields are copied as they are.
        /// </summary>
        public static InstitutionChainVO CreateInstitutionChain(InstitutionChainDto dto)
        {
            return new InstitutionChainVO
            {
                Distributor = dto.Distributor,
                Code = dto.Code,
                Chain = dto.Chain,
                From = dto.From,
                To = dto.To
            };
        }
    }
}
