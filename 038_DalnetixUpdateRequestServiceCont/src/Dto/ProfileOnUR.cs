/*
 * One profile offered on an update request, flagged as mandatory, personal and/or institutional.
 */
namespace Dalnetix.UpdateRequest.Service.Contract.Dto;

public class ProfileOnUR
{
    public Guid ProfileID { get; set; }
    public string ProfileName { get; set; }
    public bool IsMandatory { get; set; }
    public bool IsPersonal { get; set; }
    public bool IsInstitutional { get; set; }
}
