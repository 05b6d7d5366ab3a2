using Dalnetix.Core.Dto;


namespace Dalnetix.Scheduler.Service.Contract.Dto;

/// <summary>
/// Adds no members of its own; the identifier comes from ObjectWithIdDto.
/// </summary>
public class  ScheduleDto : ObjectWithIdDto {

}
