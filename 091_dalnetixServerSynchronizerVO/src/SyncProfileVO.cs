/*
 * Serializable data holder for a sync profile: text fields, an optional base profile id, two
 * script texts with a nullable checksum for each, and a loaded flag. Every property only reads and
 * writes its backing field, with no validation or derived values.
 */
using System;

namespace dalnetix.Server.Synchronizer.VO
{
    [Serializable]
    public class SyncProfileVO
    {
        /// <summary>
        /// String fields start as empty strings, so a new instance returns no null text until a
        /// caller assigns null.
        /// </summary>
        private string _Name = "";
        private string _Alias = "";
        private string _Description = "";
        private string _ProfileSyncScript = "";
        private string _ProfileDBGenScript = "";
        /// <summary>
        /// Protected, so subclasses can change the flag without the property; it starts false.
        /// </summary>
        protected bool _isLoaded = false;
        /// <summary>
        /// Nullable ids and checksums stay null until assigned, which keeps an unset value apart
        /// from zero.
        /// </summary>
        private long? _Id;
        private long? _BaseProfileId;
        private long? _ProfileSyncScriptChecksum;
        private long? _ProfileDBGenScriptChecksum;

        public long? Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Alias
        {
            get { return _Alias; }
            set { _Alias = value; }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public long? BaseProfileId
        {
            get { return _BaseProfileId; }
            set { _BaseProfileId = value; }
        }

        public string ProfileSyncScript
        {
            get { return _ProfileSyncScript; }
            set { _ProfileSyncScript = value; }
        }

        public string ProfileDBGenScript
        {
            get { return _ProfileDBGenScript; }
            set { _ProfileDBGenScript = value; }
        }

        public long? ProfileSyncScriptChecksum
        {
            get { return _ProfileSyncScriptChecksum; }
            set { _ProfileSyncScriptChecksum = value; }
        }

        public long? ProfileDBGenScriptChecksum
        {
            get { return _ProfileDBGenScriptChecksum; }
            set { _ProfileDBGenScriptChecksum = value; }
        }

        public bool IsLoaded
        {
            set { _isLoaded = value; }
            get { return _isLoaded; }
        }

        public SyncProfileVO()
        {
        }
    }
}
