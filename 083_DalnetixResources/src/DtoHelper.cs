/*
 * Extension method that copies a domain Translation's key, language and value into a new
 * TranslationDto.
 */
namespace Dalnetix.Resources
{
    using Domain;

    public static class DtoHelper
    {
        public static TranslationDto CreateDto(this Translation obj)
        {
            return new TranslationDto
                {
                    Key = obj.Key,
                    Language = obj.Language,
                    Value = obj.Value
                };
        }
    }
}
