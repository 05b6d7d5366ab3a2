/*
 * Module settings for update request forms: boolean switches for field visibility, requirement and
 * validation, plus allowed specialization ids, profile definitions and public registry options.
 */
namespace Dalnetix.UpdateRequest.Service.Contract.Dto;

public class UrModuleSettingDto
{
    public bool PhoneWork1Visible { get; set; }
    public bool PhoneWork1Required { get; set; }
    public bool PhoneCellWorkplaceVisible { get; set; }
    public bool PhoneCellWorkplaceRequired { get; set; }
    public bool EmailInstitutionRequired { get; set; }
    public bool InstitutionIcoRequired { get; set; }
    public bool EmailWorkplaceRequired { get; set; }
    public bool PositionRequired { get; set; }
    public bool AllowTitleBeforeEdit { get; set; }
    public bool AllowTitleAfterEdit { get; set; }
    public bool LoadStreetsFromTable { get; set; }
    public bool LoadCitiesFromTable { get; set; }
    public bool ValidateSelectedCity { get; set; }
    public bool ValidateSelectedStreet { get; set; }
    public bool ValidateSelectedZip { get; set; }
    public bool OptionalUserNote { get; set; }
    /// <summary>
    /// Has no initializer, so it stays null until assigned; the same holds for ProfilesOnUrs and
    /// the string settings.
    /// </summary>
    public IList<Guid> AllowedSpecializationIds { get; set; }
    /// <summary>
    /// Each ProfileOnUR carries its id, name and mandatory, personal and institutional flags.
    /// </summary>
    public IList<ProfileOnUR> ProfilesOnUrs { get; set; }
    public string CountrySubjectsRegister { get; set; }

    /// <summary>
    /// Objekt verejneho rejstrika API.
    /// Moznost hodnoty "IDENTITYCARD" a "PASSPORT".
    /// </summary>
    public string PublicRegistryObject { get; set; }
}
