/*
 * Assembles import templates for data import. Templates come from the data objects, and their
 * type, entity element and client table references are replaced here by the entries with the same
 * Id in DataImportStaticLists. ListTemplates does only that resolution. Find(int) also loads each
 * attribute's and option's aliases, parameter mappings, values, sub-options and selectable
 * objects, and links options that refer to one another. Find(string) and Find(ImportTemplateVO)
 * only work out an Id and hand it to Find(int).
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.DataImport;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.BLL;
namespace Welvolor.Dalnetix.AdminTool.BLL.DataImport
{
    public class ImportTemplateBO
    {
        protected static ImportTemplateBO _instance;
        public static ImportTemplateBO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ImportTemplateBO();
                }
                return _instance;
            }
        }

        protected ImportTemplateBO()
        {

        }

        public List<ImportTemplateVO> ListTemplates()
        {
            try
            {

                List<ImportTemplateVO> templateList = ImportTemplateDO.Instance.List();
                foreach (ImportTemplateVO templ in templateList)
                {
                    if (templ.AppEntityElement != null)
                    {
                        // List.Find returns null when no static entry has the Id, so an unknown Id
                        // leaves the reference null instead of the loaded one.
                        templ.AppEntityElement = DataImportStaticLists.AppEntityElements.Find(delegate(AppEntityElementVO vo) { return vo.Id == templ.AppEntityElement.Id; });
                    }
                    templ.TemplateType = DataImportStaticLists.TemplateTypes.Find(delegate(TypeVO vo) { return vo.Id == templ.TemplateType.Id; });

                }
                return templateList;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public ImportTemplateVO Find(int pId)
        {
            try
            {
                ImportTemplateVO template = ImportTemplateDO.Instance.Find(pId);

                if (template.AppEntityElement != null)
                {
                    template.AppEntityElement = DataImportStaticLists.AppEntityElements.Find(delegate(AppEntityElementVO vo) { return vo.Id == template.AppEntityElement.Id; });
                }
                template.TemplateType = DataImportStaticLists.TemplateTypes.Find(delegate(TypeVO vo) { return vo.Id == template.TemplateType.Id; });
                // Attributes are completed before options, because an option with no source of its
                // own borrows the objects of a template attribute below.
                foreach (ImportAttributeVO attr in template.Attributes)
                {
                    if (attr.AppEntityElement != null)
                    {
                        attr.AppEntityElement = DataImportStaticLists.AppEntityElements.Find(delegate(AppEntityElementVO vo) { return vo.Id == attr.AppEntityElement.Id; });
                    }
                    attr.AttributeType = DataImportStaticLists.AttributeTypes.Find(delegate(TypeVO vo) { return vo.Id == attr.AttributeType.Id; });
                    if (attr.ClientTable != null)
                    {
                        attr.ClientTable = DataImportStaticLists.ClientTables.Find(delegate(ClientTableVO vo) { return vo.Id == attr.ClientTable.Id; });
                    }
                    attr.Aliases = AttributeAliasDO.Instance.ListForAttribute(attr.Id);
                    attr.ParamMappings = SqlEntityParamMappingDO.Instance.ListForAttribute(attr.Id);
                    attr.Values = AttributeValueDO.Instance.ListForAttribute(attr.Id, attr.Mandatory);
                    // Only attributes whose type is neither VALUE nor VALUE_MULTI and that have a
                    // client table get a list of selectable objects.
                    if (attr.AttributeType.Key != "VALUE" && attr.AttributeType.Key != "VALUE_MULTI")
                    {
                        if (attr.ClientTable != null)
                        {
                            attr.Objects = DataImportBO.Instance.GetObjects(attr, null);
                        }
                    }
                }
                foreach (ImportOptionVO ioption in template.Options)
                {
                    ioption.Options = OptionDO.Instance.ListForImportOption(ioption.Id);
                    ioption.OptionType = DataImportStaticLists.OptionTypes.Find(delegate(TypeVO vo) { return vo.Id == ioption.OptionType.Id; });

                    if (ioption.ClientTable != null)
                    {

                        ioption.ClientTable = DataImportStaticLists.ClientTables.Find(delegate(ClientTableVO vo) { return vo.Id == ioption.ClientTable.Id; });
                    }

                    if (ioption.AppEntityElement != null)
                    {
                        ioption.AppEntityElement = DataImportStaticLists.AppEntityElements.Find(delegate(AppEntityElementVO vo) { return vo.Id == ioption.AppEntityElement.Id; });
                    }

                    ioption.ParamMappings = SqlEntityParamMappingDO.Instance.ListForImportOption(ioption.Id);
                    // Objects come first from the option's own client table or custom SQL.
                    // Otherwise, for a non-dynamic option tied to an attribute (ImportAttributeId
                    // not 0), they come from that attribute. If no template attribute has that Id,
                    // Objects stays as loaded.
                    if (ioption.ClientTable != null || !String.IsNullOrEmpty(ioption.CustomSQL))
                    {
                        ioption.Objects = DataImportBO.Instance.GetObjects(ioption, null);
                    }
                    else if (!ioption.LoadObjectsDynamically && ioption.ImportAttributeId != 0)
                    {
                        ImportAttributeVO attr = template.Attributes.Find(delegate(ImportAttributeVO vo) { return vo.Id == ioption.ImportAttributeId; });
                        if (attr != null)
                        {
                            ioption.Objects = DataImportBO.Instance.GetObjects(attr, null);
                        }
                    }
                    // Dynamic options are marked for Reload whether or not objects were fetched
                    // above.
                    if (ioption.LoadObjectsDynamically)
                    {
                        ioption.Reload = true;
                    }
                    // An ATTR_OPTION that has choices takes the first one as its Value; with no
                    // choices, Value stays as loaded.
                    if (ioption.OptionType.Key == "ATTR_OPTION" && ioption.Options.Count > 0)
                    {
                        ioption.Value = ioption.Options[0];
                    }
                    // Every option whose Key appears as $(Key) in this option's CustomWhere or
                    // CustomSQL gets this option's Id in its LinkedOptions, added only once.
                    // Example: if option 7 has a CustomWhere containing $(COUNTRY), the option
                    // keyed COUNTRY gains 7. The loop includes the option itself.
                    foreach (ImportOptionVO importOption in template.Options)
                    {
                        if (ioption.CustomWhere.Contains(string.Format("$({0})", importOption.Key)) ||
                            ioption.CustomSQL.Contains(string.Format("$({0})", importOption.Key)))
                        {

                            if (!importOption.LinkedOptions.Contains(ioption.Id))
                            {
                                importOption.LinkedOptions.Add(ioption.Id);
                            }
                        }
                    }
                    // Each choice of the option gets its own attribute list and nested option
                    // list.
                    foreach (OptionVO option in ioption.Options)
                    {
                        option.Attributes = AttributeOptionDO.Instance.ListForOption(option.Id);
                        option.Options = OptionOptionDO.Instance.ListForOption(option.Id);
                    }
                }
                return template;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        public ImportTemplateVO Find(string pKey)
        {
            try
            {
                ImportTemplateVO vo = ImportTemplateDO.Instance.Find(pKey);
                // An Id of 0 from the key lookup counts as not found and ends in a
                // BusinessException that names the key.
                if (vo.Id == 0)
                {
                    throw new Exception(string.Format("Import template {0} not found", pKey));
                }
                // Only the Id is taken from the key lookup; Find(int) rebuilds the full template.
                return Find(vo.Id);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        public ImportTemplateVO Find(ImportTemplateVO vo)
        {
            try
            {
                // Only vo.Id is read; the object passed in is not changed.
                return Find(vo.Id);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

    }
}
