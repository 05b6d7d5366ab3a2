namespace welvolor.dalnetix.Communication.Messages
{
    /// <summary/>
    public class ChangePasswordQuery
    {
        /// <summary/>
        public string Login { get; set; }
        /// <summary/>
        public string OldPassword { get; set; }
        /// <summary/>
        public string NewPassword { get; set; }
    }
}
