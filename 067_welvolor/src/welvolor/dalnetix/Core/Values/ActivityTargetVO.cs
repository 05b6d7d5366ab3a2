/*
 * Links an activity to one target, a person or an institution, with a sort order and a delete
 * mark. The read-only TargetId, DisplayName and TargetAddressPrintName check the person first and
 * fall back to the institution. CloneTarget copies a target's links into a new instance.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class ActivityTargetVO : BaseVO
    {
        #region Properties
        public ActivityVO Activity
        {
            get { return _Activity; }
            set { _Activity = value; }
        }
        public PersonVO Person
        {
            get { return _Person; }
            set { _Person = value; }
        }

        public InstitutionVO Institution
        {
            get { return _Institution; }
            set { _Institution = value; }
        }

        public int Sorder
        {
            get { return _Sorder; }
            set { _Sorder = value; }
        }

        public Guid TargetId
        {
            get 
            {
                // Person wins even when it is new. With both Person and Institution null, the
                // result is Guid.Empty.
                if (Person != null)
                    return Person.Id;
                if (Institution != null)
                    return Institution.Id;
                return Guid.Empty;
            }
        }

        public override string DisplayName
        {
            get 
            {
                // Unlike TargetId, this skips a new Person and uses the institution's name
                // instead. With neither available, it returns an empty string.
                if (Person != null && !Person.IsNew)
                    return Person.DisplayName;
                else if (Institution != null)
                    return Institution.DisplayName;
                return string.Empty;
            }
        }

        public string TargetAddressPrintName
        {
            get
            {
                // Zisti adresu osoby
                if (Person != null && !Person.IsNew && Person.Workplaces.Count > 0 && Person.Workplaces[0].Address != null)
                {
                    // Only the first workplace counts. The check reads Workplaces.Count, so a
                    // non-new person must have a non-null Workplaces collection.
                    return Person.Workplaces[0].Address.PrintName;
                }
                // Zisti adresu instituce
                if (Institution != null && Institution.Address != null)
                {
                    return Institution.Address.PrintName;
                }

                return "";
            }
        }


        /// <summary>
        /// This is only an in-memory mark; nothing in this class acts on it.
        /// </summary>
        public bool ForDelete
        {
            get { return _ForDelete; }
            set { _ForDelete = value; }
        }       
        #endregion Properties

        #region Construcors
        public ActivityTargetVO()
        {
        }

        public ActivityTargetVO(Guid pId)
        {
            this.Id = pId;
        }
        #endregion Construcors

        #region Methods
        /// <summary>
        /// This copies from the argument, not from this instance. The Person, Institution and
        /// Activity references are shared, and Id and ForDelete keep the new object's defaults.
        /// </summary>
        public ActivityTargetVO CloneTarget(ActivityTargetVO original)
        {
            return new ActivityTargetVO()
            {
                Person = original.Person,
                Institution = original.Institution,
                Sorder = original.Sorder,
                Activity =original.Activity
            };
        }

        public override string SyncName
        {
            get { return "ActivityTarget"; }
        }

        #endregion Methods

        #region Member variables

        private ActivityVO _Activity;
        private PersonVO _Person;
        private InstitutionVO _Institution;
        private int _Sorder;
        private bool _ForDelete = false;

        #endregion Member variables

    }
}
