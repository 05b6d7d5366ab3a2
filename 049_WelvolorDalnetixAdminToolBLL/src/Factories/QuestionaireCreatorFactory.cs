/*
 * Converts questionnaire, org unit and print template objects from the core layer into admin-tool
 * value objects and a picker DTO. The main questionnaire conversion walks each related collection.
 * It hands specializations and types to CoreDataFactory and org units to CreateATOrgUnitVO. It
 * also filters person and institution types against lists the caller supplies. The short overload
 * gives the listing form, which leaves out the XML data and both filtered type lists.
 */
using System.Collections.Generic;
using TelsaVio.Core.Values;
using Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator;
using welvolor.dalnetix.Core.Values;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public static class QuestionaireCreatorFactory
    {
        /// <summary>
        /// Passing true for pIsListing skips XmlData. A null pPersonTypes or pInstitutionTypes
        /// skips filling that list. OrgUnits, Specializations, ActivityTypes, GenericTypes,
        /// PersonInstitutionTypes and Frequency are enumerated without null checks.
        /// </summary>
        public static QuestionaireVO CreateATQuestionaireVO(StdQuestionaireVO proxyObject, bool pIsListing,
            List<VO.CoreData.TypeVO> pPersonTypes, List<VO.CoreData.TypeVO> pInstitutionTypes)
        {
            if (proxyObject == null) return null;
            QuestionaireVO vo = new QuestionaireVO();
            vo.Id = proxyObject.Id;
            vo.Name = proxyObject.Name;
            vo.Key = proxyObject.Key;
            vo.Sorder = proxyObject.Sorder;
            vo.Description = proxyObject.Description;
            vo.DateActiveFrom = proxyObject.DateActiveFrom;
            vo.DateActiveTo = proxyObject.DateActiveTo;
            vo.AllowAttachments = proxyObject.AllowAddingAttachments;
            foreach (OrgUnitVO orgUnit in proxyObject.OrgUnits)
            {
                ATOrgUnitVO v = CreateATOrgUnitVO(orgUnit);
                vo.OrgUnits.Add(v);
            }
            foreach (SpecializationVO spec in proxyObject.Specializations)
            {
                VO.CoreData.SpecializationVO v = CoreDataFactory.CreateSpecializationVO(spec);
                vo.Specializations.Add(v);
            }
            foreach (ActivityTypeVO actType in proxyObject.ActivityTypes)
            {
                VO.CoreData.TypeVO v = CoreDataFactory.CreateTypeVO(actType);
                vo.ActivityTypes.Add(v);
            }
            foreach (PersonTypeVO type in proxyObject.GenericTypes)
            {
                VO.CoreData.TypeVO v = CoreDataFactory.CreateTypeVO(type);
                vo.GenericTypes.Add(v);
            }
            if (pPersonTypes != null)
            {
                // Both filters read the same PersonInstitutionTypes collection and cast each entry
                // to PersonTypeVO. An entry whose Id appears in both caller lists is added to both
                // PersonTypes and InstitutionTypes. An entry found in neither list is dropped.
                foreach (object type in proxyObject.PersonInstitutionTypes)
                {
                    if (pPersonTypes.Exists(delegate(VO.CoreData.TypeVO vo) { return vo.Id == ((PersonTypeVO)type).Id; }))
                    {
                        VO.CoreData.TypeVO v = CoreDataFactory.CreateTypeVO(type as PersonTypeVO);
                        vo.PersonTypes.Add(v);
                    }
                }
            }
            if (pInstitutionTypes != null)
            {
                foreach (object type in proxyObject.PersonInstitutionTypes)
                {
                    if (pInstitutionTypes.Exists(delegate(VO.CoreData.TypeVO vo) { return vo.Id == ((PersonTypeVO)type).Id; }))
                    {
                        VO.CoreData.TypeVO v = CoreDataFactory.CreateTypeVO(type as PersonTypeVO);
                        vo.InstitutionTypes.Add(v);
                    }
                }
            }
            foreach (string freq in proxyObject.Frequency)
            {
                vo.VisitFrequencyList.Add(freq);
            }
            if (!pIsListing)
                vo.XmlData = proxyObject.XmlData;
            vo.IsActive = proxyObject.IsActive;
            vo.IsMandatory = proxyObject.IsMandatory;
            // QuestionaireTypeId is only assigned when the source has a questionnaire type.
            if (proxyObject.StdQnrType != null)
                vo.QuestionaireTypeId = proxyObject.StdQnrType.Id;
            return vo;
        }
        public static QuestionaireVO CreateATQuestionaireVO(StdQuestionaireVO proxyObject)
        {
            if (proxyObject == null) return null;
            // This is the listing form, so XmlData is not copied. No person or institution types
            // are added, because both type lists are passed as null.
            return CreateATQuestionaireVO(proxyObject, true, null, null);
        }
        /// <summary>
        /// Copies only Id, Key and Name from an already converted questionnaire.
        /// </summary>
        public static QuestionairePickerDto CreateQuestionairePickerDto(QuestionaireVO questionaire)
        {
            if (questionaire == null) return null;

            return new QuestionairePickerDto
            {
                Id = questionaire.Id,
                Key = questionaire.Key,
                Name = questionaire.Name
            };
        }
        public static ATOrgUnitVO CreateATOrgUnitVO(OrgUnitVO proxyObject)
        {
            if (proxyObject == null) return null;
            return new ATOrgUnitVO()
            {
                Id = proxyObject.Id,
                Name = proxyObject.OrgUnitName
            };
        }
        public static QuestionaireTemplateVO CreateTemplateVO(STDQPrintTemplateVO proxyObject)
        {
            if (proxyObject == null) return null;

            // StdQuestionaire is dereferenced without a null check, so a template must carry its
            // questionnaire.
            return new QuestionaireTemplateVO
            {
                Id = proxyObject.Id,
                Data=proxyObject.Data,
                QuestionnaireId = proxyObject.StdQuestionaire.Id
            };
        }

    }
}
