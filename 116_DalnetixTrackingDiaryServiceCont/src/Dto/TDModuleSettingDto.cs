/*
 * Holds the list of diary field definitions that make up a module's settings.
 */
namespace Dalnetix.TrackingDiary.Service.Contract.Dto
{
    using System.Collections.Generic;

    public class TDModuleSettingDto
    {
        public IList<TDFieldDto> Fields { get; set; }
    }
}
