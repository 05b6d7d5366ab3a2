/*
 * Holds one named set of report-server credentials. The user name, password and domain are stored
 * in the Encrypted* properties exactly as given, and this type neither encrypts nor decrypts them.
 */
namespace TelsaVio.Core.Values.Report
{
    public class RSServerCredentialsVO
    {
        private string _key = "";
        private string _encUserName = "";
        private string _encPassword = "";
        private string _encDomain = "";

        public string Key { get { return _key; } set { _key = value; } }
        public string EncryptedUserName { get { return _encUserName; } set { _encUserName = value; } }
        public string EncryptedPassword { get { return _encPassword; } set { _encPassword = value; } }
        public string EncryptedDomain { get { return _encDomain; } set { _encDomain = value; } }
    }

}
