/*
 * Wraps the inherited job model with change notification for the fields a job editor changes, plus
 * display helpers for the download-code expiry. Each overridden setter writes the base value first
 * and then raises PropertyChanged, so listeners read the new value. ExpiryString and
 * IsDownloadCodeExpired both compare CodeExpires with the local clock at read time, so their
 * results change while the object stays unchanged.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    [Serializable()]
    public class JobVO : _JobVO, INotifyPropertyChanged
    {
        private string _reasonDescription;

        /// <summary>
        /// Like the overrides below, this raises PropertyChanged on every assignment, even when the
        /// value is the same. ReasonDescription is the only property here that skips unchanged
        /// values.
        /// </summary>
        public override bool? GenerateInstallDVD
        {
            get => base.GenerateInstallDVD;
            set
            {
                base.GenerateInstallDVD = value;
                OnPropertyChanged("GenerateInstallDVD");
            }
        }

        public override Int32? Priority
        {
            get => base.Priority;
            set
            {
                base.Priority = value;
                OnPropertyChanged("Priority");
            }
        }

        public override DateTime? Schedule
        {
            get => base.Schedule;
            set
            {
                base.Schedule = value;
                OnPropertyChanged("Schedule");
            }
        }

        public override Int64? SyncProfileId
        {
            get => base.SyncProfileId;
            set
            {
                base.SyncProfileId = value;
                OnPropertyChanged("SyncProfileId");
            }
        }

        public override DateTime? SD_SyncFrom
        {
            get => base.SD_SyncFrom;
            set
            {
                base.SD_SyncFrom = value;
                OnPropertyChanged("SD_SyncFrom");
            }
        }

        public override bool Silent
        {
            get => base.Silent;
            set
            {
                base.Silent = value;
                OnPropertyChanged("Silent");
            }
        }

        public override bool NoGUI
        {
            get => base.NoGUI;
            set
            {
                base.NoGUI = value;
                OnPropertyChanged("NoGUI");
            }
        }

        public override string InstallChain
        {
            get => base.InstallChain;
            set
            {
                base.InstallChain = value;
                OnPropertyChanged("InstallChain");
            }
        }

        public string ReasonDescription
        {
            get { return _reasonDescription; }
            set
            {
                // String equality compares contents, so assigning equal text raises no event.
                if (_reasonDescription == value) return;
                _reasonDescription = value;
                OnPropertyChanged("ReasonDescription");
            }
        }

        public bool IsNew { get; set; }

        public UserVO ChangeUser { get; set; }

        public virtual String Message { get; set; }

        /// <summary>
        /// Example: CodeExpires 2 days 5 hours ahead gives "2 days, 5 hours". If it is 30 minutes
        /// ahead, Days is 0, so the result is "0 hours, 30 minutes". Null gives an empty string,
        /// and a past time gives "Expired".
        /// </summary>
        public string ExpiryString
        {
            get
            {
                if (CodeExpires == null)
                { return string.Empty; }

                if (CodeExpires < DateTime.Now)
                { return "Expired"; }
                // Reached only when CodeExpires is at or after the current time, so the span is
                // zero or positive.
                TimeSpan time = CodeExpires.Value.Subtract(DateTime.Now);
                if (time.Days > 0)
                    return string.Format("{0} days, {1} hours", time.Days, time.Hours);
                else
                    return string.Format("{0} hours, {1} minutes", time.Hours, time.Minutes);
            }
        }

        public bool? IsDownloadCodeExpired
        {
            get
            {
                if (CodeExpires == null)
                    return null;

                // Uses <=, so a code that expires at exactly the current instant already counts as
                // expired. Null CodeExpires yields null, meaning unknown.
                if (CodeExpires <= DateTime.Now)
                    return true;
                else
                    return false;
            }
        }

        //Construers
        public JobVO() : base()
        { }

        public JobVO(Int32? id) : base(id)
        { }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propName)
        {
            // With no subscribers the event field is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        [XmlIgnore]
        public string JobStatusName
        {
            get
            {
                // Reads the JobStatus inherited from the base model; null when no status is
                // attached.
                return JobStatus?.TypeName;

            }
        }

    }
}
