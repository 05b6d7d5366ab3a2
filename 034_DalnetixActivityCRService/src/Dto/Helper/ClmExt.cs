/*
 * Copies CLM presentation, data and data definition entities into their contract DTOs, field by
 * field and without checks. A ClmDataDto built from a CLMData holds only its id and value. Its
 * keys, name and types arrive through a separate PopulateDto call with the matching definition.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Domain;

namespace Dalnetix.ActivityCR.Service.Dto.Helper
{
    public static class ClmExt
    {
        public static PresentationDto CreateDto(this CLMPresentation obj)
        {
            return new PresentationDto
            {
                Id = obj.Id,
                Url = obj.Url,
                Name = obj.Name,
                Type = obj.Type,
                Version = obj.Version,
            };
        }

        public static ClmDataDto CreateDto(this CLMData obj)
        {
            return new ClmDataDto
            {
                Id = obj.Id,
                Value = obj.Value,
            };
        }

        public static ClmTopicSummaryDto CreateSummaryDto(this CLMDataDefinition obj)
        {
            return new ClmTopicSummaryDto
            {
                TopicName = obj.Name,
                Key = obj.FrameKey,
            };
        }

        /// <summary>
        /// Writes into an existing DTO instead of returning a new one. It overwrites the seven
        /// definition fields and leaves Id and Value as they were.
        /// </summary>
        public static void PopulateDto(this CLMDataDefinition obj, ClmDataDto dto)
        {
            dto.FrameKey = obj.FrameKey;
            dto.GroupKey = obj.GroupKey;
            dto.QuestionKey = obj.QuestionKey;
            dto.DataKey = obj.DataKey;
            dto.ActionType = obj.ActionType;
            dto.Name = obj.Name;
            dto.DataType = obj.DataType;
        }
    }
}
