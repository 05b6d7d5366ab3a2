/*
 * Defines two target DTOs: a key made of type and id, and the same pair with a display name. Both
 * use TargetTypeEnum.
 */
namespace PRIVONOR.Eforms.Contract.Dto
{
    public class TargetNameFromDatabaseKeyDto
    {
        /// <summary>
        /// The parameterless constructor leaves TargetType as Unknown, the zero value, and Id as
        /// Guid.Empty.
        /// </summary>
        public TargetNameFromDatabaseKeyDto()
        {
        }

        public TargetNameFromDatabaseKeyDto(TargetTypeEnum type, System.Guid id)
        {
            TargetType = type;
            Id = id;
        }

        public TargetTypeEnum TargetType { get; set; }

        public System.Guid Id { get; set; }
    }

    public class TargetFromDatabaseInfoDto
    {
        public TargetTypeEnum TargetType { get; set; }
        public System.Guid Id { get; set; }
        public string DisplayName { get; set; }

        public TargetFromDatabaseInfoDto()
        {
        }

        public TargetFromDatabaseInfoDto(TargetTypeEnum targetType, System.Guid id, string displayName)
        {
            TargetType = targetType;
            Id = id;
            DisplayName = displayName;
        }
    }

    /// <summary>
    /// Unknown comes first, so it is the value of any unset TargetType.
    /// </summary>
    public enum TargetTypeEnum
    {
        Unknown,
        Person,
        Institution,
        Workplace,
    }
}
