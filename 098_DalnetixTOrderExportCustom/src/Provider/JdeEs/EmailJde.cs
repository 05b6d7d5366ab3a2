using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract.Dto;
using MimeKit;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Dalnetix.TOrder.Export.Custom.Provider.JdeEs
{
    using Welvolor.Notification;
    using global::Welvolor.Fedicom;
    using Newtonsoft.Json.Linq;

    public class EmailJde : JdeEs
    {
        static readonly ILogger Log = Serilog.Log.ForContext<EmailJde>();

        public string SendTo { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public string ReplyTo { get; set; }
        public string Sender { get; set; }
        public MailSender MailSender { get; set; }


        /// <summary>
        /// Results are handled even when no file was produced or sending failed.
        /// </summary>
        public override void Export(List<TransferOrderDto> orders)
        {
            string filePath = PrepareExportFile(orders, out var results);
            if (!string.IsNullOrEmpty(filePath))
            {
                Log.Information("Sending file {0} by email to: {1}", filePath, SendTo);
                try
                {
                    SendEmail(filePath);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Sending file via email failed");
                    // Only successful results are downgraded; earlier failures keep their own
                    // message.
                    foreach (var result in results.Where((r) => r.Status == OrderResultStatus.Exported))
                    {
                        result.Status = OrderResultStatus.Failed;
                        result.Message = "Can't send email";
                    }
                }
            }

            HandleResults(results);
        }

        /// <summary>
        /// Subject is a format string; {0} is replaced by subjectParameter and is empty by default.
        /// </summary>
        public void SendEmail(string attachment, string subjectParameter = "")
        {
            var message = MailSender.BuildMessage(
                                from: Sender,
                                to: SendTo,
                                subject: string.Format(Subject, subjectParameter),
                                replyTo: ReplyTo,
                                body: Message,
                                attachment: attachment);


            MailSender.SendEmail(
                message
            );
        }

    }
}
