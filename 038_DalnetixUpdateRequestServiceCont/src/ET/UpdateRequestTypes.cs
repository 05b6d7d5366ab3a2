/*
 * Static accessors for three update request types, each picked by a fixed code string and typed as
 * the DramerexTypeDto that UpdateRequestDto.UpdReqType holds.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.UpdateRequest.Service.Contract.ET
{
    public class UpdateRequestTypes : DramerexTypeEnumerationTable<UpdateRequestTypes>
    {
        public static DramerexTypeDto PersonUpr => ET["PERSONUPDREQ"];
        public static DramerexTypeDto NewPersInstUpr => ET["NEWPERSNEWINSTUPDREQ"];
        public static DramerexTypeDto InstitutionUpr => ET["INSTUPDREQ"];
    }
}
