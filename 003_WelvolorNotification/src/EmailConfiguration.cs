using System;

namespace Welvolor.Notification
{
    /// <summary>
    /// Configuration of sending emails
    /// </summary>
    public class EmailConfiguration
    {
        /// <summary>
        /// Default configuration, can be overriden
        /// </summary>
        public static EmailConfiguration? Default { get; set; }

        /// <summary>
        /// Hostname or IP of SMTP server
        /// </summary>
        public String? SmtpServer { get; set; }

        /// <summary>
        /// SMTP port
        /// </summary>
        public int SmtpPort { get; set; } = 587;

        /// <summary>
        /// SMTP username
        /// </summary>
        public String? SmtpUsername { get; set; }

        /// <summary>
        /// SMTP password
        /// </summary>
        public String? SmtpPassword { get; set; }

        /// <summary>
        /// Not used so far
        /// </summary>
        public String? PopServer { get; set; }

        /// <summary>
        /// Not used so far
        /// </summary>
        public int PopPort { get; set; } = 995;

        /// <summary>
        /// Not used so far
        /// </summary>
        public String? PopUsername { get; set; }

        /// <summary>
        /// Not used so far
        /// </summary>
        public String? PopPassword { get; set; }
    }
}
