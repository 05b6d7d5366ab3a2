/*
 * Builds a MailkitSettings object from a module setting. It reads two credential sets, live and
 * test, each with a client id, password and user list, plus several Guid ids. Each value is looked
 * up by a fixed key string on the ModuleSetting, so these strings must match the names under which
 * the configuration is stored.
 */
using System;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Settings;

namespace Dalnetix.Common.Business.Settings
{
    public class MailkitSettingsProvider: BaseSettingsProvider<MailkitSettings>
    {
        /// <summary>
        /// Keys for the live and test tokens. Renaming a string here stops the lookup of values
        /// already stored under the old name.
        /// </summary>
        private const string LiveClientIdKey = "live-client-id";
        private const string LivePasswordKey = "live-password";
        private const string LiveUserListKey = "live-user-list";
        private const string TestClientIdKey = "test-client-id";
        private const string TestPasswordKey = "test-password";
        private const string TestUserListKey = "test-user-list";
        /// <summary>
        /// The last four keys hold Guid values rather than free text.
        /// </summary>
        private const string EmailCoFieldIdKey = "email-cofield-id";
        private const string OOUCoFieldKey = "oou-cofield-id";
        private const string OOUContractTypeIdKey = "oou-co-type-id";
        private const string OOUContractStateIdKey = "oou-co-state-ids";

        public override MailkitSettings ParseSettings(ModuleSetting ms)
        {
            // The live and test tokens are filled from parallel keys, so each has the same three
            // fields read the same way.
            return new MailkitSettings
            {
                Live = new MailkitToken
                {
                    ClientId = ms.GetValue(LiveClientIdKey),
                    Password = ms.GetValue(LivePasswordKey),
                    UserList = ms.GetValue(LiveUserListKey),
                },
                Test = new MailkitToken
                {
                    ClientId = ms.GetValue(TestClientIdKey),
                    Password = ms.GetValue(TestPasswordKey),
                    UserList = ms.GetValue(TestUserListKey),
                },
                EmailCoField = ms.GetGuidValue(EmailCoFieldIdKey),
                OOUCoField = ms.GetGuidValue(OOUCoFieldKey),
                OOUContractTypeId = ms.GetGuidValue(OOUContractTypeIdKey),
                OOUContractStateIds = ms.GetKeyListValue(OOUContractStateIdKey).Select(x=> new Guid(x)).ToList()
            };
        }
    }
}
