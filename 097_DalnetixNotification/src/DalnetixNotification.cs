/*
 * Sends one notification event: the data adapter and channel are resolved from factories, the
 * template is rendered with the event's data, and the result is either sent and recorded or, for
 * edit, preview and placeholder requests, handed to a template strategy without sending. The
 * strategy is picked per event by TemplateProcessingStrategyFactory, which falls back to the data
 * adapter factory. Data that carries processing info gets its parameters and language filled in
 * before rendering, and that info then drives the render. Analytics gathered along the way go to
 * the persister only when a real send was attempted, whether it succeeded or threw.
 */
using Welvolor.Notification;
using Welvolor.Templates;
using Dalnetix.Common.Service.Contract.Notification;
using Dalnetix.Notification.Push;
using Dalnetix.Templates;
using IDataAdapter = Welvolor.Notification.IDataAdapter;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Dalnetix.Notification
{
    /// <summary>
    /// Agregates information about data dafa adapter and channel used to temlate notification
    /// </summary>
    public class DalnetixNotification : Welvolor.Notification.Notification, ICustomizableNotification
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<DalnetixNotification>();

        private ITemplateProcessingStrategyFactory _templateProcessingStrategyFactory;

        /// <summary>
        /// Falls back to DataAdapterFactory when no factory was set, and is null if that factory
        /// does not implement the strategy factory interface; every caller below guards it with ?.
        /// </summary>
        public ITemplateProcessingStrategyFactory TemplateProcessingStrategyFactory
        {
            get
            {
                //if not set then use DataAdapterFactory
                if (_templateProcessingStrategyFactory == null)
                    return DataAdapterFactory as ITemplateProcessingStrategyFactory;

                return _templateProcessingStrategyFactory;
            }
            set
            {
                _templateProcessingStrategyFactory = value;
            }
        }

        public string AssembleTemplate(NotificationTemplateDto dto)
        {
            // The strategy that assembles a template is picked per event (see Notify); without an
            // event there is none to pick.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Rejects a null event or a missing adapter or channel with NotificationException before
        /// anything is rendered or recorded.
        /// </summary>
        public override void Notify(INotificationEvent ne, object data)
        {
            if (ne == null)
            {
                throw new NotificationException("Event not found.");
            }

            IDataAdapter dataAdapter =
                DataAdapterFactory.GetDataAdapter(ne, data);

            if (dataAdapter == null)
            {
                throw new NotificationException("Adapter not found.");
            }

            IChannel channel = ChannelFactory.GetChannel(ne, dataAdapter);

            if (channel == null)
            {
                throw new NotificationException("Channel not found.");
            }

            bool success = true;

            // Collects Id, Data, Template, Recipient, ActivityId or error entries for the
            // persister.
            PersistentData analytics = new PersistentData();


            // Save Activity Id
            var prop = data.GetType().GetProperty("Id");
            // Id is read by reflection from a public property of that name on the data's runtime
            // type, and stored as text or null.
            if (prop != null)
                analytics["Id"] = prop.GetValue(data, null)?.ToString();

            //set ProcessingInfo to context if needed
            ITemplateProcessingDataContext? templateProcessingDataContext = data as ITemplateProcessingDataContext;
            bool continueSending = true;
            try
            {
                // Processing info and its XSLT parameter dictionary are created on demand so later
                // steps can write into them; the edit, preview and placeholder modes all live
                // inside this block, so data that lacks processing info is always sent.
                if (data is IProcessingInfoDataContext processingInfoDataProvider)
                {
                    if (processingInfoDataProvider.ProcessingInfo == null)
                    {
                        processingInfoDataProvider.ProcessingInfo = new DalnetixProcessingInfo();
                        processingInfoDataProvider.ProcessingInfo.XSLTParameters = new Dictionary<string, object>();
                    }

                    if (processingInfoDataProvider.ProcessingInfo.XSLTParameters == null)
                        processingInfoDataProvider.ProcessingInfo.XSLTParameters = new Dictionary<string, object>();

                    //Langge
                    if (string.IsNullOrEmpty(processingInfoDataProvider.ProcessingInfo.Lang))
                    {
                        //try cultureProvider
                        string lang = Dalnetix.Core.CultureHelper.CultureProvider.CurrentCulture?.TwoLetterISOLanguageName??"en";
                        // Language falls back from the current culture's two-letter code to "en";
                        // Lang is set only when empty, and TryAdd keeps any lang parameter already
                        // present.
                        processingInfoDataProvider.ProcessingInfo.Lang = lang;
                        processingInfoDataProvider.ProcessingInfo.XSLTParameters.TryAdd("lang", lang);
                    }

                    // The strategy may be null; each mode below then skips its template work but
                    // still stops the send.
                    var strategy = TemplateProcessingStrategyFactory?.GetStrategy(ne, data);

              
                    //Template is independent of other notification events
                    if (templateProcessingDataContext != null && templateProcessingDataContext.ProcessType == ProcessingType.Edit)
                    {
                        // Add, unlike the TryAdd used for lang, throws if IsPreview is already a
                        // parameter, for instance when the same data is processed twice; the catch
                        // below logs and rethrows that.
                        processingInfoDataProvider.ProcessingInfo.XSLTParameters.Add("IsPreview", true);

                        // Clearing continueSending skips the channel send and the persister, both
                        // here and in the catch block.
                        continueSending = false;

                        if (strategy != null)
                        {
                            //Create preview
                            string output = strategy.AssembleTemplate(ne, templateProcessingDataContext.Template);
                            // The assembled template text is stored in ProcessingInfo.Template as
                            // UTF-8 bytes on the caller's data object.
                            processingInfoDataProvider.ProcessingInfo.Template = Encoding.UTF8.GetBytes(output);
                        }
                    }
                    //In case of source or placeholders process preview will be done
                    else if (templateProcessingDataContext != null && templateProcessingDataContext.ProcessType == ProcessingType.Preview)
                    {
                        //Processing info will create preview pdf output instead of real output
                        processingInfoDataProvider.ProcessingInfo.XSLTParameters.Add("IsPreview", true);

                        continueSending = false;

                        if (strategy != null)
                        {
                            DalnetixEmailNotificationEvent? dalnetixEmailEvent = ne as DalnetixEmailNotificationEvent;
                            if (dalnetixEmailEvent != null)
                            {
                                // Placeholders are resolved against the context's Dto and
                                // OutputData when the data implements IDalnetixDataContext,
                                // otherwise against the data itself with no output dictionary.
                                object placeHoldersDto = data;
                                Dictionary<string, object>? outputData = null;
                                if (data is IDalnetixDataContext linqPlaceholdersContext)
                                {
                                    placeHoldersDto = linqPlaceholdersContext.Dto;
                                    outputData = linqPlaceholdersContext.OutputData;
                                }
                                strategy.PreparePlaceholders(placeHoldersDto, outputData, dalnetixEmailEvent.Placeholders);
                            }
                        }

                    }
                    else if (templateProcessingDataContext != null && templateProcessingDataContext.ProcessType == ProcessingType.Placeholders)
                    {
                        //Output xml will be filled with list od placeholders
                        processingInfoDataProvider = data as IProcessingInfoDataContext;
                        if (processingInfoDataProvider != null)
                        {
                            // Placeholder mode calls no strategy here; the rendered output is
                            // parsed in the no-send branch below.
                            processingInfoDataProvider.ProcessingInfo.XSLTParameters.Add("IsPreview", true);
                            continueSending = false;
                        }
                    }

                }

//2. Create email data
                //--------------------------
                var document = TemplateProcessor.RenderDocument(ne.Template, dataAdapter.Data,data is IProcessingInfoDataContext processingInfoData? processingInfoData.ProcessingInfo : dataAdapter.GetRenderSettings());

                // The document was rendered in every mode, using the data's processing info when
                // it has one and the adapter's render settings otherwise; only here does the path
                // split into sending or parsing.
                if (continueSending)
                {
                    //set LinkedResources if data adaptaer accepts attachments
                    if (ne is DalnetixEmailNotificationEvent emailNotificationEvent)
                    {
                        DalnetixDocument? eDocument = document as DalnetixDocument;

                        DalnetixEmailDataAdapter? dalnetixEmailDataAdapter = dataAdapter as DalnetixEmailDataAdapter;
                        // Resources collected on the rendered document are handed to whichever of
                        // the two email adapter types is in use.
                        if (dalnetixEmailDataAdapter != null && eDocument != null)
                        {
                            dalnetixEmailDataAdapter.SetLinkedResources(eDocument.Resources);
                        }

                        //If you want attachment in email, anothet data adatper will be available
                        EmailDataAdapterEx? emailAdapterWithAttachments = dataAdapter as EmailDataAdapterEx;
                        if (emailAdapterWithAttachments != null && eDocument != null)
                        {
                            emailAdapterWithAttachments.SetLinkedResources(eDocument.Resources);
                        }

                        //If it is email, also add email adress to xml
                        var emailStrategy = TemplateProcessingStrategyFactory?.GetStrategy(ne, data) as HtmlEmailStrategy;
                        // Only an HtmlEmailStrategy gets the address block; addresses are joined
                        // with "; ", so To holding a@x and b@x gives "a@x; b@x", and a null list
                        // gives an empty string.
                        if (emailStrategy != null)
                        {
                            string to = "";
                            string cc = "";
                            string bcc = "";
                            if (emailNotificationEvent.To != null)
                                to = string.Join("; ", emailNotificationEvent.To.Select(x => x.Address));
                            if (emailNotificationEvent.Cc != null)
                                cc = string.Join("; ", emailNotificationEvent.Cc.Select(x => x.Address));
                            if (emailNotificationEvent.Bcc != null)
                                bcc = string.Join("; ", emailNotificationEvent.Bcc.Select(x => x.Address));

                            XElement emailAddress = emailStrategy.CreateElement("emailAddress", null, null);
                            emailAddress.Add(emailStrategy.CreateElement("to", to, null));
                            emailAddress.Add(emailStrategy.CreateElement("cc", cc, null));
                            emailAddress.Add(emailStrategy.CreateElement("bcc", bcc, null));

                            // The emailAddress element with to, cc and bcc children is merged into
                            // the rendered data before the channel sees it.
                            document.Data = emailStrategy.AddElementToXml(new XElement[] { emailAddress }, document.Data);
                        }
                    }

                    //Because of HTML templates (Audit) it is mandatory to set Bcc to null if event supports it
                    DalnetixEmailNotificationEvent? dalnetixEmailEvent = ne as DalnetixEmailNotificationEvent;

                    if (dalnetixEmailEvent != null && !dalnetixEmailEvent.SupportBcc)
                    {
                        // This changes the event object passed in, so its Bcc stays empty after
                        // Notify returns.
                        dalnetixEmailEvent.Bcc = new List<Welvolor.Notification.EmailAddress>();
                    }

                    //3. Send it
                    //--------------------------
                    channel.Send(document.Data, ne, dataAdapter);

                    //5. Store analytics
                    //--------------------------
                    analytics["Data"] = document.Data;
                    analytics["Template"] = ne.Template;

                    // Push recipients are stored as comma-joined Guids; other adapters leave
                    // Recipient unset.
                    Dalnetix.Notification.Push.PushMessageDataAdapter? psdAdapter = dataAdapter as Dalnetix.Notification.Push.PushMessageDataAdapter;
                    if (psdAdapter != null)
                    {
                        IEnumerable<Guid>? recip = psdAdapter.GetRecipients();
                        if (recip != null)
                        {
                            string rec = string.Join<Guid>(",", recip);
                            analytics["Recipient"] = rec;
                        }
                    }

                    // ActivityId is read by reflection in the same way as Id above.
                    var actp = data.GetType().GetProperty("ActivityId");
                    if (actp != null)
                        analytics["ActivityId"] = actp.GetValue(data, null)?.ToString();

                    // The check avoids decoding the payload when Debug is off; byte data is
                    // decoded as UTF-8, and data that is neither bytes nor a string logs null.
                    if (Log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
                        Log.Debug(document.Data is byte[] ? Encoding.UTF8.GetString((byte[])document.Data) : document.Data as string);
                }
                else
                {

                    //3. Send it
                    //--------------------------
                    if (templateProcessingDataContext != null)
                    {

                        // In the no-send modes the strategy parses the rendered output together
                        // with the event and the template context; without a strategy nothing
                        // further happens.
                        ITemplateProcessingStrategy? strategy = TemplateProcessingStrategyFactory?.GetStrategy(ne, data);
                        if (strategy != null)
                        {
                            strategy.Parse(document.Data, ne, templateProcessingDataContext);
                        }
                    }
                    
                } 
            }
            catch (Exception ex)
            {
                // Failures are logged and their message recorded, stored only if a send was
                // intended, then rethrown with the original stack by the bare throw.
                success = false;
                Log.Error(ex, "Error occurred when sending notification.");
                analytics["error"] = ex.Message;
                if(continueSending)
                    Persister.Store(ne, dataAdapter, success, analytics);

                throw;
            }

            // On success the persister gets the analytics with success still true; the no-send
            // modes store nothing.
            if (continueSending)
                Persister.Store(ne, dataAdapter, success, analytics);
        }
    }
}
