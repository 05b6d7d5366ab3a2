/*
 * Carries one synchronization profile: identity, names, an optional base profile id, two scripts
 * with their checksums, and a loaded flag. It has no base class and no behaviour; every property
 * is a plain read/write over a private field, except IsLoaded, whose field is protected.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    [Serializable()]
    public class SyncProfileVO
    {
        /// <summary>
        /// Protected so subclasses can set it directly; nothing in this class sets it other than
        /// the IsLoaded setter.
        /// </summary>
        protected bool _isLoaded = false;

        private Int64? _Id = null;

        /// <summary>
        /// The name, alias and description fields and both script fields start as empty strings
        /// rather than null, so a new profile gives "" until assigned.
        /// </summary>
        private string _Name = string.Empty;

        private string _Alias = string.Empty;

        private string _Description = string.Empty;

        /// <summary>
        /// Null means no base profile is set.
        /// </summary>
        private Int64? _BaseProfileId = null;

        private string _ProfileSyncScript = string.Empty;

        private string _ProfileDBGenScript = string.Empty;

        /// <summary>
        /// Both checksums start null and are not computed from the scripts here; they change only
        /// when assigned.
        /// </summary>
        private Int64? _ProfileSyncScriptChecksum = null;

        private Int64? _ProfileDBGenScriptChecksum = null;

        public Int64? Id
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

        public Int64? BaseProfileId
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

        public Int64? ProfileSyncScriptChecksum
        {
            get { return _ProfileSyncScriptChecksum; }
            set { _ProfileSyncScriptChecksum = value; }
        }

        public Int64? ProfileDBGenScriptChecksum
        {
            get { return _ProfileDBGenScriptChecksum; }
            set { _ProfileDBGenScriptChecksum = value; }
        }

        public bool IsLoaded
        {
            get { return _isLoaded; }
            set { _isLoaded = value; }
        }
    }
}
