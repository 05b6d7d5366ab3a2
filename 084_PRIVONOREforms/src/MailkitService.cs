/*
 * Keeps a mailing-list contact in step with form data in both directions. NotifyMailkit reads the
 * email and marketing-consent fields of a form, finds the doctor's currently valid catchment
 * pharmacy, and pushes contact, address and institution data through EditUserInMailkit. It then
 * calls Unsubscribe when consent is refused. EditUserFromMailkit handles the opposite direction:
 * it writes a consent value received from Mailkit into the stored contract field and then re-sends
 * the form, with time windows to stop changes bouncing back and forth. MailkitHelper builds the
 * XML-RPC request bodies that both outgoing calls post.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Business.Settings;
using PRIVONOR.Eforms.Contract.Dto;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using System.Security;
using System.Text;
using System.Xml;
using PRIVONOR.Configuration;
using Serilog;
using Dalnetix.Contract.Dao.Contract.Domain;

namespace PRIVONOR.Eforms
{
    public class MailkitService: IMailkitService
    {
        /// <summary>
        /// DAO used by EditUserFromMailkit to read contract state history; it is assigned by the
        /// constructor and can also be replaced through this public setter.
        /// </summary>
        public IHibernateDaoSupportImpl _dao {get; set;}
        /// <summary>
        /// Supplies the Live and Test tokens plus the field, contract type and state ids used to
        /// find the consent value of a contract.
        /// </summary>
        private readonly MailkitSettingsProvider  _settingsProvider;
        private readonly ICoValueDao              _coValueDao;
        private readonly ICatchmentPharmacyDao    _catchmentPharmacyDao;
        private readonly IEformService            _contractService;
        /// <summary>
        /// Logger bound to this class, so every entry written below carries the MailkitService
        /// source context.
        /// </summary>
        private static readonly ILogger           Log = Serilog.Log.ForContext<MailkitService>();

        /// <summary>
        /// SettingsProvider
        /// </summary>
        public MailkitSettingsProvider SettingsProvider
        {
            get
            {
                return _settingsProvider;
            }
        }

        /// <summary>
        /// Stores the collaborators without checking them, so a null argument only fails at the
        /// first call that uses it.
        /// </summary>
        public MailkitService(
            MailkitSettingsProvider               settingsProvider,
            ICoValueDao                           coValueDao,
            ICatchmentPharmacyDao                 catchmentPharmacyDao,
            IEformService                         contractService,
            IHibernateDaoSupportImpl              dao
            )
        {
            _settingsProvider     = settingsProvider;
            _coValueDao           = coValueDao;
            _catchmentPharmacyDao = catchmentPharmacyDao;
            _contractService      = contractService;
            _dao                  = dao;
        }

        /// <summary>
        /// Returns (success, message). A missing email ends the call before any network traffic.
        /// Otherwise the add-user result is returned, unless the follow-up unsubscribe fails; in
        /// that case the unsubscribe message is returned instead.
        /// </summary>
        public async Task<Tuple<bool,string>> NotifyMailkit(FormDto dto)
        {
            string email = dto.Values.FirstOrDefault(v => v.Key == "CF_EMAIL")?.Value;
            string marketing = dto.Values.FirstOrDefault(v => v.Key == "CF_MARKETING")?.Value;

            // Only the exact text "Souhlasím" maps to "ANO"; any other text, or an absent field,
            // maps to "NE", so after this line marketing is never empty.
            marketing = marketing == "Souhlasím"? "ANO" : "NE";

            DateTime now = DateTime.Now.ToUtcKind();
            // Looks up catchment links of type PharmacyDoctor for the person's id, or for
            // SupplierId when there is no person, and keeps the first one valid now. A missing
            // bound counts as open, ValidFrom is inclusive and ValidTo exclusive, so an entry
            // whose ValidTo equals now is skipped.
            CatchmentPharmacy catchment = _catchmentPharmacyDao.CatchmentPharmaciesList(institutionId: dto.Person?.Id ?? dto.SupplierId , relTypeKey: CatchmentPharmacyTypes.PharmacyDoctor.Key).FirstOrDefault(x=> (!x.ValidFrom.HasValue || x.ValidFrom.Value <= now) && (!x.ValidTo.HasValue || x.ValidTo.Value > now));
            // The person and its specialization may be missing, in which case their fields stay
            // empty.
            string prefix         = dto.Person?.Title1;
            string firstName      = dto.Person?.FirstName;
            string lastName       = dto.Person?.LastName;
            // Address, name, mail and phone all come from the catchment institution, so with no
            // valid catchment they are all null and go out as empty strings.
            string street         = catchment?.Institution?.Address?.Line1;
            string zip            = catchment?.Institution?.Address?.Zip;
            string city           = catchment?.Institution?.Address?.City;

            // Flag sent to Mailkit telling whether a valid catchment link was found.
            string activeCatchment = catchment != null ? "ANO": "NE";
            string institution     = catchment?.Institution?.Name;
            string institutionMail = catchment?.Institution?.Address?.EmailWork;
            string institutionPhone= catchment?.Institution?.Address?.PhoneWork1;
            string specialization  = dto.Person?.Specialization?.Name;

            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(marketing))
            {
               
                return new Tuple<bool, string>(false, "Email or OOU is missing in fields");
            }

            // Waits synchronously for the add-user call; an exception inside it, such as a body
            // that is not XML, reaches the caller wrapped in an AggregateException.
            Tuple<bool,string> result = EditUserInMailkit(prefix, firstName, lastName, email, street,zip, city, marketing, activeCatchment, institution, institutionMail, institutionPhone, specialization).Result;
            // Unsubscribe is attempted only after the contact was stored successfully and consent
            // was refused; a successful unsubscribe leaves the add-user result as the answer.
            if(result.Item1 && marketing == "NE")
            {
                Tuple<bool,string> unsubscribe = Unsubscribe(email).Result;
                if(!unsubscribe.Item1)
                {
                    return new Tuple<bool, string>(false, unsubscribe.Item2);
                }
            }

            return result;
        }

        /// <summary>
        /// Sends a mailing-list add-user call carrying all contact fields and returns (success,
        /// message). The token comes from Live in production and from Test otherwise.
        /// </summary>
        public async Task<Tuple<bool,string>> EditUserInMailkit(string prefix, string firstName, string lastName, string email, string street, string zip, string city, string agreementValue, string catchment, string institution, string institutionEmail, string institutionPhone, string specialization)
        {
            bool isProduction = AppConfiguration.IsProduction;

            string requestContent = MailkitHelper.BuildAddUserRequest(isProduction? _settingsProvider.Settings.Live : _settingsProvider.Settings.Test, prefix, firstName, lastName, email, street, zip, city, agreementValue, catchment, institution, institutionEmail, institutionPhone, specialization);

            // A new HttpClient is created for each call and disposed when the block ends.
            using (var client = new HttpClient())
            {
                Log.Information($"Sending data to Mailkit :{email} , value:{agreementValue}, isLive:{isProduction}");

                var content = new StringContent(requestContent, Encoding.UTF8, "text/xml");
                HttpResponseMessage response = await client.PostAsync("https://api.mailkit.eu/rpc.fcgi", content).ConfigureAwait(false);

                string responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                XmlDocument doc = new XmlDocument();
                // The response body must be XML; LoadXml throws otherwise, and the exception
                // leaves this method without a result tuple.
                doc.LoadXml(responseContent);

                // A plain string value in the method response holds either "OK" or the error text
                // that the service returns.
                XmlNode valueNode = doc.SelectSingleNode("/methodResponse/params/param/value/string");

                Log.ForContext("Response", response).Information("Received from Mailkit");
                // An HTTP reason phrase of "OK" counts as success only when the body carries no
                // string value and no fault.
                if (valueNode!= null ? valueNode.InnerText == "OK" : response.ReasonPhrase == "OK" && doc.SelectSingleNode("/methodResponse/fault") == null)
                {
                    return new Tuple<bool, string>(true,"");
                }
                else {

                  
                   // Uses the same path as valueNode, so the message returned is the non-OK string
                   // from the response body.
                   XmlNode errorNode = doc.SelectSingleNode("/methodResponse/params/param/value/string");
                   if (errorNode != null && !String.IsNullOrEmpty(errorNode.InnerText))
                   {
                       return new Tuple<bool, string>(false, errorNode.InnerText);
                   }
                }
            }

            // Reached on failure when there is no string value to report, for example a fault
            // response, so the caller gets false with an empty message.
            return new Tuple<bool, string>(false, "");
        }

        /// <summary>
        /// Asks Mailkit to unsubscribe the email, using the same token choice, transport and
        /// success test as EditUserInMailkit.
        /// </summary>
        public async Task<Tuple<bool,string>> Unsubscribe(string email)
        {
            bool isProduction = AppConfiguration.IsProduction;

            string requestContent = MailkitHelper.BuildUnsubscribeRequest(isProduction? _settingsProvider.Settings.Live : _settingsProvider.Settings.Test, email);

            using (var client = new HttpClient())
            {
                Log.Information($"Sending Unsubscribe to Mailkit :{email} , isLive:{isProduction}");

                var content = new StringContent(requestContent, Encoding.UTF8, "text/xml");
                HttpResponseMessage response = await client.PostAsync("https://api.mailkit.eu/rpc.fcgi", content).ConfigureAwait(false);

                string responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(responseContent);

                XmlNode valueNode = doc.SelectSingleNode("/methodResponse/params/param/value/string");

                Log.ForContext("Response", response).Information("Received from Mailkit");
                // Success is judged as in the edit call: an "OK" body value, or an "OK" HTTP reason
                // phrase with no string value and no fault in the body.
                if (valueNode!= null ? valueNode.InnerText == "OK" : response.ReasonPhrase == "OK" && doc.SelectSingleNode("/methodResponse/fault") == null)
                {
                    return new Tuple<bool, string>(true,"");
                }
                else {

                   // Same path as valueNode; a non-empty string that is not "OK" becomes the error
                   // message.
                   XmlNode errorNode = doc.SelectSingleNode("/methodResponse/params/param/value/string");
                   if (errorNode != null && !String.IsNullOrEmpty(errorNode.InnerText))
                   {
                       return new Tuple<bool, string>(false, errorNode.InnerText);
                   }
                }
            }

            // Failure without a readable message, such as a fault body or a non-OK reason phrase.
            return new Tuple<bool, string>(false, "");
        }

        /// <summary>
        /// Applies a consent change coming from Mailkit: "ANO" becomes "Souhlasím" and any other
        /// value becomes "Nesouhlasím". The email locates a contract of the configured type and
        /// states, and the consent field of that contract is then updated. Returns (false, reason)
        /// when nothing is found or a loop guard refuses the change, and (true, "OK") when the
        /// stored value already matches.
        /// </summary>
        public async Task<Tuple<bool,string>> EditUserFromMailkit(string userEmail, string agreementValue)
        {
            if(agreementValue == "ANO")
            {
                agreementValue = "Souhlasím";
            }
            else 
            {
                agreementValue = "Nesouhlasím";
            }
            // Finds the contract value whose email field equals userEmail, with no contract
            // restriction (null id); its Contract identifies the contract whose consent field is
            // read next.
            CoValue v = _coValueDao.GetValueByFieldAndValue(null,_settingsProvider.Settings.EmailCoField, userEmail ,_settingsProvider.Settings.OOUContractTypeId, _settingsProvider.Settings.OOUContractStateIds);
            if(v == null || v.Contract == null)
            {
                Log.Information("Mailkit email:"+ userEmail + " not found in CF");
                return new Tuple<bool, string>(false, "Email not found");
            }

            // Reads the consent field of the same contract, this time passing the contract id and
            // no value filter.
            CoValue oouField = _coValueDao.GetValueByFieldAndValue(v.Contract.Id,_settingsProvider.Settings.OOUCoField, null ,_settingsProvider.Settings.OOUContractTypeId, _settingsProvider.Settings.OOUContractStateIds);
            if(oouField == null)
            {
                Log.Information("Mailkit sent email:"+ userEmail + " , user found but OOU profile not");
                return new Tuple<bool, string>(false, "OOU profile not found");
            }

            // Latest state entry with this fixed state id for the contract, ordered by Date; it is
            // used only to measure how long ago that state was entered.
            var lastChangedCoState = _dao.GetActive<CoState>().Where(c => c.Contract.Id == oouField.Contract.Id && c.State.Id == new Guid("2A9A82FE-4E11-448B-85BC-555EEE420732")).OrderByDescending(c => c.Date).FirstOrDefault();
            // Example: if the state was entered 4 minutes ago, 4 < 10 and the change is refused;
            // at 12 minutes the method goes on. Both times come from DateTime.Now, so they are
            // compared in local time.
            if (lastChangedCoState != null && DateTime.Now.Subtract(lastChangedCoState.Date).TotalMinutes < 10)
            {
                Log.Information($"Mailkit sent email:{userEmail} , but the state was changed recently by Daemon");
                return new Tuple<bool, string>(false, $"Loopback from Daemon processing denied");
            }

            if(oouField.Value != agreementValue)
            {
                // The stored value is overwritten only when its last change is more than one hour
                // old. Example: a Changedate 30 minutes ago is refused, while one 90 minutes ago
                // is updated.
                if(oouField.Changedate < DateTime.Now.AddHours(-1))
                {
                    // Value and Label are both set to the mapped consent text before saving.
                    oouField.Value = agreementValue;
                    oouField.Label = agreementValue;
                    _coValueDao.Save(oouField);
                    Log.Information($"Mailkit sent email:{userEmail} , value:{agreementValue}, CF {oouField.Id} updated");

                    // Reloads the whole form of the contract and pushes it back through
                    // NotifyMailkit; that push decides the result returned to the caller.
                    FormDto dto = _contractService.GetForm(v.Contract.Id, true, true, false);
                    return NotifyMailkit(dto).Result;
                }
                else
                {
                    Log.Information($"Mailkit sent email:{userEmail}, value:{agreementValue} but the last change was on {oouField.Changedate}");
                    return new Tuple<bool, string>(false, $"Loopback from Webhook processing denied");
                }
                
            }

            Log.Information($"Mailkit sent email:{userEmail} , value:{agreementValue} and we have the same value in OOUProfile");
            // Nothing is written when the stored value already matches, and this counts as
            // success.
            return new Tuple<bool, string>(true, "OK");
        }
    }

    

    /// <summary>
    /// Static builders for XML-RPC methodCall bodies. Each builder supplies its own method name and
    /// parameter block, and BuildGeneralRequest adds the client credentials in front of them.
    /// </summary>
    public abstract class MailkitHelper
    {
        /// <summary>
        /// Builds an edit-user call for the token's list. The email is XML-escaped, and custom1 is
        /// sent as base64 of its UTF-8 bytes. Encoding.GetBytes throws on a null custom1Value.
        /// </summary>
        public static string BuildEditUserRequest(
            Dalnetix.Common.Service.Contract.Settings.MailkitToken token,
            string userEmail,
            string custom1Value
            )
        {
            return BuildGeneralRequest(
                token,
                "mailkit.mailinglist.edituser",
            $@"<param>
                            <value>
                                <int>{token.UserList}</int>
                            </value>
                        </param>
                        <param>
                          <value>
                            <string>{SecurityElement.Escape(userEmail)}</string>
                          </value>
                        </param>
                        <param>
                          <value>
                          </value>
                        </param>
                        <param>
                          <value>
                            <struct>
                            </struct>
                          </value>
                        </param>
                        <param>
                          <value>
                            <struct>
                            </struct>
                          </value>
                        </param>
                        <param>
                          <value>
                            <struct>
                              <member>
                                <name>custom1</name>
                                <value>
                                  <string>{Convert.ToBase64String(Encoding.UTF8.GetBytes(custom1Value))}</string>
                                </value>
                              </member>
                            </struct>
                          </value>
                        </param>
                ");
        }

        /// <summary>
        /// Builds an unsubscribe call carrying the XML-escaped email followed by fixed parameters;
        /// only the email depends on the arguments.
        /// </summary>
        public static string BuildUnsubscribeRequest(Dalnetix.Common.Service.Contract.Settings.MailkitToken token, string userEmail)
        {
            return BuildGeneralRequest(
                token,
                "mailkit.email.unsubscribe",
            $@"
                        <param>
                              <value>
                                <int>{SecurityElement.Escape(userEmail)}</int>
                              </value>
                            </param>
                            <param>
                              <value>
                                <int></int>
                              </value>
                            </param>
                            <param>
                              <value>
                                <boolean>FALSE </boolean>
                              </value>
                            </param>
                            <param>
                             <value>
                              <struct>
                               <member>
                                <name>FALSE</name>
                                <value>
                                 <boolean></boolean>
                                </value>
                               </member>
                               <member>
                                <name></name>
                                <value>
                                 <int></int>
                                </value>
                               </member>
                              </struct>
                             </value>
                           </param>
                ");
        }

        /// <summary>
        /// Builds an add-user call for the token's list. Every text field is base64 of its UTF-8
        /// bytes, so characters such as '&lt;' or '&amp;' cannot break the XML. Example: "ANO" is
        /// sent as "QU5P". Null fields become empty strings, except email and agreementValue, which
        /// must not be null; NotifyMailkit checks the email and always supplies a consent value.
        /// The final struct holds fixed values that do not depend on any argument.
        /// </summary>
        public static string BuildAddUserRequest(
            Dalnetix.Common.Service.Contract.Settings.MailkitToken token,
            string prefix,
            string firstName,
            string lastName,
            string email,
            string street,
            string zip,
            string city,
            string agreementValue,
            string catchment,
            string institution,
            string institutionEmail,
            string institutionPhone,
            string specialization
            )
        {
            return BuildGeneralRequest(
                token,
                "mailkit.mailinglist.adduser",
            $@"
                        <param>
                            <value>
                                <int>{token.UserList}</int>
                            </value>
                        </param>
                       <param>
                        <value>FALSE</value>
                       </param>
                       <param>
                        <value>
                          <struct>
                           <member>
                            <name>prefix</name>
                            <value>
                              <string>{Convert.ToBase64String(Encoding.UTF8.GetBytes(prefix ?? ""))}</string>
                            </value>
                           </member>
                           <member>
                            <name>first_name</name>
                            <value>
                              <string>{Convert.ToBase64String(Encoding.UTF8.GetBytes(firstName ?? ""))}</string>
                            </value>
                           </member>
                           <member>
                            <name>last_name</name>
                            <value>
                              <string>{Convert.ToBase64String(Encoding.UTF8.GetBytes(lastName ?? ""))}</string>
                            </value>
                           </member>
                           <member>
                            <name>email</name>
                            <value>
                              <string>{Convert.ToBase64String(Encoding.UTF8.GetBytes(email))}</string>
                            </value>
                           </member>
                          </struct>
                        </value>
                       </param>
                       <param>
                        <value>
                          <struct>
                           <member>
                            <name>street</name>
                            <value>
                              <string>{Convert.ToBase64String(Encoding.UTF8.GetBytes(street ?? ""))}</string>
                            </value>
                           </member>
                           <member>
                            <name>zip</name>
                            <value>
                              <string>{Convert.ToBase64String(Encoding.UTF8.GetBytes(zip ?? ""))}=</string>
                            </value>
                           </member>
                           <member>
                            <name>city</name>
                            <value>
                              <string>{Convert.ToBase64String(Encoding.UTF8.GetBytes(city ?? ""))}</string>
                            </value>
                           </member>
                          </struct>
                        </value>
                       </param>
                       <param>
                        <value>
                          <struct>
                           <member>
                            <name>custom1</name>
                            <value>
                              <string>{Convert.ToBase64String(Encoding.UTF8.GetBytes(agreementValue))}</string>
                            </value>
                           </member>

                            <member>
                            <name>custom2</name>
                            <value>
                              <string>{Convert.ToBase64String(Encoding.UTF8.GetBytes(catchment ?? ""))}=</string>
                            </value>
                           </member>

                            <member>
                            <name>custom3</name>
                            <value>
                              <string>{Convert.ToBase64String(Encoding.UTF8.GetBytes(institution ?? ""))}=</string>
                            </value>
                           </member>

                            <member>
                            <name>custom4</name>
                            <value>
                              <string>{Convert.ToBase64String(Encoding.UTF8.GetBytes(institutionEmail ?? ""))}==</string>
                            </value>
                           </member>

                            <member>
                            <name>custom5</name>
                            <value>
                              <string>{Convert.ToBase64String(Encoding.UTF8.GetBytes(institutionPhone ?? ""))}</string>
                            </value>
                           </member>

                            <member>
                            <name>custom6</name>
                            <value>
                              <string>{Convert.ToBase64String(Encoding.UTF8.GetBytes(specialization ?? ""))}</string>
                            </value>
                           </member>

                          </struct>
                        </value>
                       </param>
                       <param>
                       <value>
                         <struct>
                          <member>
                           <name>ip_src</name>
                           <value>
                             <string>1.1.1.1</string>
                           </value>
                          </member>
                          <member>
                           <name>form_url</name>
                           <value>
                             <string>https://example.com/form</string>
                           </value>
                          </member>
                         </struct>
                       </value>
                      </param>
                ");
        }
        /// <summary>
        /// Wraps the parameters in a methodCall. The first two parameters are always the token's
        /// ClientId and Password, followed by the caller's param block in the order it was written.
        /// </summary>
        private static string BuildGeneralRequest(Dalnetix.Common.Service.Contract.Settings.MailkitToken token, string method, string param)
        {
            return @$"<?xml version=""1.0""?>
                <methodCall>
                    <methodName>{method}</methodName>
                    <params>
                        <param><value><int>{token.ClientId}</int></value></param>
                        <param><value><string>{token.Password}</string></value></param>
                        {param}
                    </params>
                </methodCall>";
        }
    }
}
