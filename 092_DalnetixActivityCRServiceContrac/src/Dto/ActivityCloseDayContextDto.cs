namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using Dalnetix.Common.Service.Contract.Dto;

    /// <summary>
    /// ActivityCloseDayContextDto model which extends the common CloseDayContextDto model.
    /// </summary>
    public class ActivityCloseDayContextDto: CloseDayContextDto
    {    
    }
}
