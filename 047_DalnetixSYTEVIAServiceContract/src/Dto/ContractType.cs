/*
 * Lists three main contract kinds, each with a public-documents counterpart, plus profile
 * documents.
 */
namespace Dalnetix.SYTEVIA.Service.Contract.Dto
{
    public enum ContractType
    {
        Basic,
        Trading,
        Gold,
        Basic_Public_Documents,
        Trading_Public_Documents,
        Gold_Public_Documents,
        Profile_Public_Documents,
    }
}
