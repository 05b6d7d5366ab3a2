/*
 * Which kind of target a note belongs to: person, institution or contract.
 */
namespace Dalnetix.Common.Service.Contract.Dto;

public enum NoteType
{
    ToPerson = 0,
    ToInstitution = 1,
    ToContract = 2
}
