/*
 * Sets up the consulting household from startup parameters: a selected person or business-case
 * institution is validated, resolved to a person and a business case, and used to build a
 * Household and its members from the household profile service. InitializeData first stores the
 * parameters and runs CheckParams. It then builds Household and Persons only when no household
 * exists yet; later calls keep both and just refresh the consultant owner. Setters return early on
 * equal values, so repeated assignments raise no notifications.
 */
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Core.Objects;
using dalnetix.Core.Values;
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Business.RisksAndPensions;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dalnetix.Consulting.Presentation
{
    public class ConsultingViewModel : BaseViewModel
    {
        private readonly ObservableCollection<HouseholdMember> persons = new ObservableCollection<HouseholdMember>();

        private HouseholdMember householdMember;

        private Household household;

        public HouseholdMember HouseholdMember
        {
            get { return this.householdMember; }
            set
            {
                if (object.Equals(this.householdMember, value))
                    return;
                this.RaiseAndSetIfChanged(ref this.householdMember, value);
                RaisePropertyChanged(nameof(HouseholdMember));
            }
        }

        public Household Household
        {
            get { return this.household; }
            set
            {
                if (object.Equals(this.household, value))
                    return;
                this.RaiseAndSetIfChanged(ref this.household, value);
                RaisePropertyChanged(nameof(Household));
            }
        }

        /// <summary>
        /// Checks only the first PersonBO and the first InstitutionBO among the parameters, and
        /// either may be absent. A person needs a workplace found for BUSINESS_CASE, and an
        /// institution must itself have that type key. The first failure returns at once with
        /// WrongParameter.
        /// </summary>
        private InitializeErrorInfo CheckParams(object[] parameters)
        {
            var result = new InitializeErrorInfo();

            var personBO = parameters.FirstOrDefault(p => p is PersonBO) as PersonBO;
            if (personBO != null)
            {
                var personBOCheck = personBO.GetWorkplaceWithSpecificInstitution("BUSINESS_CASE");
                if (personBOCheck == null)
                {
                    result.Code = InitializeErrorInfo.ErrorCode.WrongParameter;
                    result.Message = "Vybraná osoba není přiřazena v žádném obchodním případu";
                    return result;
                }
            }

            var institutionBO = parameters.FirstOrDefault(p => p is InstitutionBO) as InstitutionBO;
            if (institutionBO != null)
            {
                if (institutionBO.Values.Type.TypeKey != "BUSINESS_CASE")
                {
                    result.Code = InitializeErrorInfo.ErrorCode.WrongParameter;
                    result.Message = "Vybraná instituce není obchodním případem";
                    return result;
                }
            }

            // When both checks pass, the result comes back as constructed.
            return result;
        }

        private object[] parameters;

        public object[] Parameters
        {
            get { return this.parameters; }
            private set
            {
                if (object.Equals(this.Parameters, value)) return;

                this.parameters = value;
                this.RaisePropertyChanged(nameof(this.Parameters));
            }
        }

        public override InitializeErrorInfo InitializeData(params object[] parameters)
        {
            this.Parameters = parameters;

            var result = this.CheckParams(parameters);
            if (result.Code != InitializeErrorInfo.ErrorCode.Ok)
                return result;

            PersonVO person = null;
            InstitutionVO businessCase = null;
            PersonVO personBO = null;
            UserVO userBO = null;
            
            // Every parameter is visited, so a later PersonBO or InstitutionBO overwrites the
            // person and business case set by an earlier one. A PersonBO after the first is not
            // covered by CheckParams and can reach the exception below.
            foreach (var param in parameters)
            {
                if (param is PersonBO personBO1)
                {
                    person = personBO1.Values;
                    var workplaceBO = personBO1.GetWorkplaceWithSpecificInstitution("BUSINESS_CASE");
                    if (workplaceBO == null)
                    {
                        throw new ArgumentException("There is no business case for selected person Id: " + personBO1.Values.Id);
                    }
                    else
                    {
                        businessCase = workplaceBO.Values.Institution;
                    }
                }
                if (param is InstitutionBO institutionBO1)
                {
                    businessCase = ((InstitutionBO) param).Values;
                    // The first person in the institution's ordered list becomes the selected
                    // person; an institution with no persons leaves person null and fails the
                    // check below.
                    var persons = institutionBO1.getPersonsListOrderedBySpec();
                    person = persons.FirstOrDefault();
                }
            }

            if (businessCase == null || person == null)
            {
                result.Code = InitializeErrorInfo.ErrorCode.WrongParameter;
                result.Message = "Nebyla vybrána osoba ani obchodní případ pro spuštění modulu Makléř.";
                return result;
            }

            (personBO, userBO) = GeoUnitBO.GetGeoUnitOwner(businessCase.Address.GeoUnit.Id);
            // Household and Persons are built only once; with an existing household, only the
            // consultant owner fetched above is updated.
            if (Household == null)
            {
                // The household starts with zeros for its numeric values, and Persons is cleared
                // before being refilled from the profile.
                this.Household = new Household(businessCase.DisplayName, businessCase, 0, 0, 0, 0, 0, 0);
                this.Persons.Clear();

                var profile = RiskAndPensionsService.Instance.GetHouseholdProfile(this.Household.Institution.Id);
                // Only one or two adults are accepted; on failure Household is reset so a retry
                // builds it again.
                if (profile.Adults.Count > 2 || profile.Adults.Count < 1)
                {
                    result.Message = $"V domácnosti není správný počet dospělých ({profile.Adults.Count})";
                    result.Code = InitializeErrorInfo.ErrorCode.WrongParameter;
                    this.Household = null;
                    return result;
                }

                foreach (var member in profile.Persons)
                {
                    // Occupation comes from a per-person profile keyed by the person id and the
                    // household institution id.
                    var memberProfile = new UserDfProfile(member.PersonVO.Id, this.Household.Institution.Id);
                    this.Persons.Add(new HouseholdMember(member.PersonVO.DisplayName, member.PersonVO.BirthDate, 0, 0, 0, 0, 0, memberProfile.Occupation, member.PersonVO));
                }

                // First throws when the selected person is not among the profile's persons, so the
                // selected person must belong to the household profile.
                this.HouseholdMember = Persons.Where(p => p.Person.Id == person.Id).First();
            }
            // Set on every successful call, including calls that reuse an existing household.
            this.Household.ConsultantOwner = personBO;
            this.Household.ConsultantOwnerUser = userBO;

            return result;
        }


        public ObservableCollection<HouseholdMember> Persons
        {
            get { return this.persons; }
        }
    }
}
