namespace Dalnetix.UpdateRequest.Service.Contract.PublicRegistry;

/// <summary>
/// A subject as a public register gives it: its numbers, name and registered seat. Registrar names
/// the register that answered.
/// </summary>
public class PublicRegisterDto
{
    public string Registrar { get; set; }
    public string IdentityNumber { get; set; }
    public string IdentityTaxNumber { get; set; }
    public string SubjectName { get; set; }
    public string Country { get; set; }
    public string District { get; set; }
    public string Parish { get; set; }
    public string City { get; set; }
    public string Street { get; set; }
    public string HouseNumber { get; set; }
    public string Zip { get; set; }
}
