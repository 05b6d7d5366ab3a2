/*
 * Describes one configured recipient under an alias: expressions for name, email and mobile, plus
 * embedding, phone prefix, placeholder and mobile-null flags.
 */
namespace PRIVONOR.DigisignApi;

public class DigisignApiRecipientSettingDto
{
    public string Alias { get; set; }
    
    public string NameExpression { get; set; }
    
    public string EmailExpression { get; set; }
    
    public string MobileExpression { get; set; }
    
    public bool Embed { get; set; }
    public string CountryPhonePrefix { get; set; }
    public string Placeholder { get; set; }
    public bool SetMobileNull { get; set; }
}
