namespace welvolor.dalnetix.Communication.Messages
{
    /// <summary/>
    public class ChangePasswordResult
    {
        /// <summary/>
        public string PasswordHash { get; set; }
        /// <summary/>
        public int ErrorType { get; set; }
        /// <summary/>
        public string Message { get; set; }
    }
}
