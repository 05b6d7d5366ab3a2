/*
 * Module settings: whether and to whom e-mail goes, with template prefix, sender and reply
 * address, plus string key pairs for field copying, Guid-to-int priority pairs and a licence fee
 * percentage.
 */
using System.Collections.Generic;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto;

public class SyteviaModuleSettingDto
{
    #region Properties

    public bool SendEmailToClient { get; set; }

    public List<string> SendTo { get; set; }

    public List<string> Bcc { get; set; }

    public string EmailTemplateStartsWith { get; set; }

    public string EmailFrom { get; set; }

    public string EmailReplyTo { get; set; }

    public List<KeyValuePair<string,string>>  SYTEVIA_CALC_fiels_copied_from_parent { get; set; }
    public List<KeyValuePair<System.Guid,int>>  SyteviaWebRolePriority { get; set; }
    
    public decimal LicenceFeePercentage { get; set; }

    #endregion
}
