/*
 * Call-center version of the online person edit, saved through the
 * SavePersonAndInstitutionForCallCenter service and never blocked by validation. It offers sorted
 * pick lists for positions, person types, institution types and geo units, each built on first
 * read. The last three lists are static and are shared by every instance once loaded. An existing
 * institution is chosen through a search form whose completion comes back as an event matched by
 * token. Removing an institution resets the workplace so that the next save creates a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Windows.Forms;
using JetBrains.Annotations;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.StaticLists;
using Dalnetix.Common.Service.Contract.Dto;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Core.Values;
using ReactiveUI;
using Serilog;

namespace dalnetix.Client.Presentation.Details
{
    public class PersonOnlineEditCallCenterViewModel : PersonOnlineEditBaseViewModel<PersonSimpleDto>
    {
        private static readonly ILogger Log = global::Serilog.Log.ForContext<PersonOnlineEditCallCenterViewModel> ();

        /// <summary>
        /// The listener's token ties a search-form completion to the request that this instance
        /// started.
        /// </summary>
        private readonly GuiRequestor.DialogListener _changeInstitutionDL = new GuiRequestor.DialogListener ();

        public PersonOnlineEditCallCenterViewModel()
        {
            // EditInstitution starts true, so institution fields are editable until an existing
            // institution is picked.
            EditInstitution = true;
        }

        public bool EditInstitution { get; set; }

        /// <summary>
        /// Positions is cached per instance, unlike the three static lists below.
        /// </summary>
        private List<PositionVO> _positions = null;
        public List<PositionVO> Positions
        {
            get
            {
                if (_positions == null)
                {
                    _positions = PositionSL.Instance.List.OrderBy(p => p.PositionName).ToList();
                }
                return _positions;
            }
        }

        private static List<PersonTypeVO> _personTypes = null;
        public List<PersonTypeVO> PersonTypes
        {
            get
            {
                if (_personTypes == null)
                {
                    _personTypes = PersonTypeSL.Instance.List.OrderBy(t => t.TypeName).ToList();
                }
                return _personTypes;
            }
        }

        private static List<InstitutionTypeVO> _instTypes = null;
        public List<InstitutionTypeVO> InstTypes
        {
            get
            {
                if (_instTypes == null)
                {
                    _instTypes = InstitutionTypeSL.Instance.List.OrderBy(t => t.TypeName).ToList();
                }
                return _instTypes;
            }
        }

        private static List<GeoUnitVO> _geoUnits;
        public List<GeoUnitVO> GeoUnits
        {
            get
            {
                if (_geoUnits == null)
                {
                    // Geo units come from the data owner user's person, cast to BEGeoUnitVO and
                    // sorted by display name. Because the cache is static, later changes to that
                    // user's units are not seen after the first read.
                    _geoUnits = IAppSession.Instance.DataOwnerUser.Values.Person.GeoUnits.Cast< BEGeoUnitVO > ().Select (x => x.GeoUnit).OrderBy (t => t.DisplayName).ToList();
                }
                return _geoUnits;
            }
        }

        private void ChangeInstitutionCompleted (object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            // The handler detaches on the first completion notification it receives, before the
            // token check, so each ChangeInstitution call handles at most one completion.
            GuiRequestor.Instance.OnDialogCompletedMessageHandler -= ChangeInstitutionCompleted;
            if (!e.Token.Equals (_changeInstitutionDL.Token))
            {
                return;
            }
            if (e.DialogResult != DialogResult.OK)
            {
                return;
            }
            try
            {
                // The first dialog parameter is expected to be an InstitutionBO. A wrong type or
                // missing item lands in the catch block and is shown as an error.
                InstitutionBO selectedInstitution = (InstitutionBO)e.Parameters [0];
                selectedInstitution.ensureLoaded ();
                ContactObject.Workplace.Values.Institution = selectedInstitution.Values;
                // The workplace takes the selected institution's address, and EditInstitution
                // becomes false because the institution now comes from an existing record.
                ContactObject.Workplace.Values.Address = selectedInstitution.Values.Address;
                EditInstitution = false;
                RaisePropertyChanged (nameof(EditInstitution));
                RaisePropertyChanged (nameof(ContactObject));
            }
            catch (Exception exception)
            {
                IAppSession.Instance.ShowErrorMessage(exception);
            }
        }

        public void ChangeInstitution ()
        {
            // A fresh token is issued before subscribing, so completions of earlier requests no
            // longer match.
            _changeInstitutionDL.NewToken ();
            GuiRequestor.Instance.OnDialogCompletedMessageHandler += ChangeInstitutionCompleted;
            try
            {
                GuiRequestor.Instance.DemandFormDisplay (GuiRequestor.FormTypes.MainSearchFRM, true, _changeInstitutionDL.Token, "institution", GuiRequestor.DialogCompletedNotifyType.DialogCompleted);
            }
            catch (Exception exception)
            {
                IAppSession.Instance.ShowErrorMessage (exception);
            }
        }

        public void RemoveInstitution ()
        {
            // Clearing the workplace id and replacing the institution with an empty-id one, with a
            // blank address, makes the next save treat both as new.
            ContactObject.Workplace.Values.Id = Guid.Empty;
            ContactObject.Workplace.Values.Institution = new InstitutionVO (Guid.Empty);
            ContactObject.Workplace.Values.Institution.Address = new AddressVO();
            EditInstitution = true;
            RaisePropertyChanged (nameof(EditInstitution));
            RaisePropertyChanged (nameof(ContactObject));
        }

        protected override PersonSimpleDto CreatePersonDto ()
        {
            return DtoHelper.CreateDto (ContactObject);
        }

        protected override string RemoteSaveMethod => "Contact/SavePersonAndInstitutionForCallCenter";

        /// <summary>
        /// Returning null never blocks SavePerson at the validation step.
        /// </summary>
        protected override string ValidateBeforeSave ()
        {
            return null;
        }
    }
}
