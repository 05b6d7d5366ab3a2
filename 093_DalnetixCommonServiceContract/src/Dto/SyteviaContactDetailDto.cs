/*
 * Extends simple person data with a mail address, workplace id, login and user id. It can build
 * itself from a PersonSimpleDto by copying that type's public properties through reflection. The
 * static constructor pairs each PersonSimpleDto property with the same-named property of this type
 * once, and Create reuses that map for every copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class SyteviaContactDetailDto : PersonSimpleDto
    {
        public AddressDto MailAddress { get; set; }
        public Guid? MailWorkplaceId { get; set; }
        public string Login { get; set; }
        public Guid? UserId { get; set; }

        private static readonly Dictionary<PropertyInfo, PropertyInfo> PersonSimplePropertiesMap;

        static SyteviaContactDetailDto()
        {
            var personSimpleProperties = typeof(PersonSimpleDto).GetProperties();
            var syteviaContactDetailProperties = typeof(SyteviaContactDetailDto).GetProperties();

            PersonSimplePropertiesMap = new Dictionary<PropertyInfo, PropertyInfo>(personSimpleProperties.Length);

            foreach (var pi in personSimpleProperties)
            {
                // This type inherits every PersonSimpleDto property, so First finds a same-named
                // match. It would throw only if no property of that name existed.
                PersonSimplePropertiesMap.Add(pi, syteviaContactDetailProperties.First(p => p.Name == pi.Name));
            }
        }

        public static SyteviaContactDetailDto Create(PersonSimpleDto parent)
        {
            SyteviaContactDetailDto result = new SyteviaContactDetailDto();

            foreach (var pair in PersonSimplePropertiesMap)
            {
                // The copy is shallow, so reference-typed values are shared between parent and
                // result. A null parent, or a property without a setter, makes the reflection call
                // throw.
                pair.Value.SetValue(result, pair.Key.GetValue(parent));
            }

            return result;
        }
    }
}
