/*
 * Converts print template domain objects into service DTOs. The setting mapper first builds the
 * query dictionary, keyed as in the source. It then builds template assignments that point at
 * those same query DTO instances instead of making new copies. The template mapper copies scalar
 * fields and an optional type.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using System.Linq;

namespace Dalnetix.Common.Dto.Helper
{
    public static class PrintTemplateExt
    {
        public static PrintTemplateSettingDto CreateDto(this PrintTemplateSetting obj)
        {
            // Enum values move between the domain and DTO enum types by name through ToString and
            // Enum.Parse, so the numeric values need not match, but a domain member with no
            // same-named DTO member makes Enum.Parse throw ArgumentException.
            var ptsd = new PrintTemplateSettingDto
            {
                DatabaseQueries = obj.DatabaseQueries.ToDictionary(item => item.Key, item => new PrintTemplateSettingDto.DatabaseQuery()
                {
                    Key = item.Key,
                    Module = item.Value.Module,
                    DatabaseQueryReturnValue = (PrintTemplateSettingDto.DatabaseQueryReturnValue)System.Enum.Parse(typeof(PrintTemplateSettingDto.DatabaseQueryReturnValue), item.Value.DatabaseQueryReturnValue.ToString()),
                    Sql = item.Value.Sql,
                    Type = item.Value.Type
                }),
            };

            // This step must run after ptsd is constructed, because the lookup into
            // ptsd.DatabaseQueries needs the finished dictionary; every assignment then shares the
            // query object stored under its key, and an assignment whose query key is missing
            // there throws KeyNotFoundException.
            ptsd.TemplatesToQueryAssignment = obj.TemplatesToQueryAssignment.ToDictionary(
                item => item.Key,
                item => new System.Collections.Generic.List<PrintTemplateSettingDto.TemplateAssignment>(item.Value.Select(i => new PrintTemplateSettingDto.TemplateAssignment()
                {
                    Module = i.Module,
                    DatabaseQuery = ptsd.DatabaseQueries[i.DatabaseQuery.Key],
                    TemplateId = i.TemplateId,
                    TemplateAssignmentKind = (PrintTemplateSettingDto.TemplateAssignmentKind)System.Enum.Parse(typeof(PrintTemplateSettingDto.TemplateAssignmentKind), i.TemplateAssignmentKind.ToString())
                }))
            );
            return ptsd;
        }

        /// <summary>
        /// The type is copied into a new DramerexTypeDto only when present; a missing type stays null.
        /// </summary>
        public static PrintTemplateDto CreateDto(this PrintTemplate obj)
        {
            return new PrintTemplateDto
            {
                Id = obj.Id,
                Name = obj.Name,
                Extension = obj.Extension,
                Compressed = obj.Compressed,
                Data = obj.Data,
                PrintTemplateType = obj.PrintTemplateType != null ? new DramerexTypeDto
                {
                    Id = obj.PrintTemplateType.Id,
                    Name = obj.PrintTemplateType.Name,
                    Key = obj.PrintTemplateType.Key,
                    Sorder = obj.PrintTemplateType.Sorder,
                } : null
            };
        }
    }
}
