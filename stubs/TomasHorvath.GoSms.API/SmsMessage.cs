// Stand-in for the GoSMS client's SmsMessage model (not served): one text message to send.
namespace TomasHorvath.GoSms.API.Model
{
    public class SmsMessage
    {
        public string Message { get; set; }
        public string Recipients { get; set; }
        /// <summary>Id of the organization channel the message goes out through.</summary>
        public int Channel { get; set; }
    }
}
