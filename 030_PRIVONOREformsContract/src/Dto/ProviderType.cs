/*
 * Three provider kinds with implicit values: Person 0, Institution 1, CustomField 2.
 */
namespace PRIVONOR.Eforms.Contract.Dto
{
    public enum ProviderType
    {
        Person,
        Institution,
        CustomField
    }
}
