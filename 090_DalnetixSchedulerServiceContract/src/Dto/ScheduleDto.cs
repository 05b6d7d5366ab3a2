using Dalnetix.Core.Dto;


namespace Dalnetix.Scheduler.Service.Contract.Dto;

/// <summary>
/// A schedule of a scheduler; the identifier comes from ObjectWithIdDto.
/// </summary>
public class  ScheduleDto : ObjectWithIdDto {

    /// <summary>
    /// The name of the task the schedule runs.
    /// </summary>
    public string Task { get; set; }
}
