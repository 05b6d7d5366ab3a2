/*
 * View-model base for one line of a simulation. It holds Base, naming, an active flag and a stored
 * Value, and Calculate turns a date into an int amount plus an optional MarkerItem through out
 * parameters. Subclasses override Calculate to limit the amount to year ranges or growth curves,
 * and several call this version for the plain amount. There are two notification paths:
 * RaisePropertyChanged for bindings, and the Changed event, which only IsActive and some subclass
 * parameters fire.
 */
using System;

namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class SimulationItem : dalnetix.Client.Presentation.Shared.BaseViewModel
    {
        private double val;

        private bool isActive = true;

        private double baseValue;

        private string sourceName;

        private string name;

        private Guid sourceId;

        public double Base {
            get => baseValue; set {
                if (baseValue == value) {
                    return;
                }

                baseValue = value;
                // IsVisible depends on Base by default, so its notification is raised together
                // with Base's.
                RaisePropertyChanged(nameof(IsVisible));
                RaisePropertyChanged(nameof(Base));
            }
        }

        public string SourceName {
            get => sourceName; set {
                if (string.Equals(SourceName, value, StringComparison.Ordinal)) {
                    return;
                }

                sourceName = value;
                // FullName is built from SourceName and Name, so both setters raise it as well.
                RaisePropertyChanged(nameof(FullName));
                RaisePropertyChanged(nameof(SourceName));
            }
        }

        public string Name {
            get => name; set {
                if (string.Equals(Name, value, StringComparison.Ordinal)) {
                    return;
                }

                name = value;
                RaisePropertyChanged(nameof(FullName));
                RaisePropertyChanged(nameof(Name));
            }
        }

        public Guid SourceId {
            get => sourceId; set {
                if (sourceId == value) {
                    return;
                }

                sourceId = value;
                RaisePropertyChanged(nameof(SourceId));
            }
        }

        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                if (isActive != value)
                {
                    isActive = value;
                    OnChanged(new SimulationEventArgs("IsActive"));
                    this.RaisePropertyChanged("IsActive");
                }
            }
        }

        public double Value
        {
            get
            {
                return val;
            }
            set
            {
                // Calculate returns its result through out parameters and does not touch this
                // stored value.
                if (value != val)
                {
                    val = value;
                    this.RaisePropertyChanged("Value");
                }
            }
        }

        public virtual void Calculate(DateTime date, out int value, out MarkerItem markerItem)
        {
            markerItem = null;
            value = 0;
            if (IsActive)
            {
                // The cast truncates toward zero, so a Base of 1234.9 yields 1234.
                value = (int)Base;
            }
        }

        public event ChangedEventHandler Changed;

        public delegate void ChangedEventHandler(object sender, SimulationEventArgs e);

        public class SimulationEventArgs : EventArgs
        {
            public SimulationEventArgs(string valueName)
            {
                ValueName = valueName;
            }

            public string ValueName { get; set; }
        }

        protected virtual void OnChanged(SimulationEventArgs e)
        {
            // The null check skips the call when no handler is attached, as happens in
            // constructors that set IsActive.
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        public virtual bool IsVisible => Base > 0;

        public virtual string FullName => $"{SourceName} - {Name}";
    }
}
