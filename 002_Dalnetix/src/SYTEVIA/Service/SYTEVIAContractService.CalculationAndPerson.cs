/*
 * Computes derived money fields for SYTEVIA state and top-up/withdrawal contracts, and loads and
 * saves SYTEVIA contact persons along with their linked user accounts. GetCalculatedFields takes
 * the edited fields and the fields copied from the parent contract and applies them to the loaded
 * contract. For state contracts it also builds the parent's sub-contract totals through
 * GetInvestment and GetWithdraw, up to a cut-off date. SavePerson checks that the login is unique,
 * saves the person, and then updates the matching user record only when its login, e-mail, phone
 * or name has changed.
 */
using System.Linq.Expressions;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.SYTEVIA.Service.Contract;
using Dalnetix.SYTEVIA.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;

using Serilog;

using Spring.Data.NHibernate;
using Dalnetix.Core.Domain;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Dalnetix.SYTEVIA.Service
{
    public partial class SYTEVIAContractService : IJOIContractService
    {
		#region Calculation

        /// <summary>
        /// The outer Select is lazy, so the evaluation lists are rebuilt each time the result is
        /// enumerated. Each list holds one EvaluationDto per State sub-contract, and each of these
        /// gets the group contract's initial value and all of its sub-contracts.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<EvaluationList> Calc(SYTEVIAGroupedContractDto contract)
        {
            return contract.Contracts.Select(x => new EvaluationList(x, x.Contracts.Where(c => c.Type == SYTEVIASubContractDto.ContractType.State).Select(c => new EvaluationDto(c, c.Date, x.InitialValue, x.Contracts)).ToList()));
        }

        /// <summary>
        /// Returns the date of the newest State sub-contract, or the contract's own date when it
        /// has no State sub-contracts.
        /// </summary>
        public DateTime? GetLastStateDate(SYTEVIAContractDto contract)
        {
            // Only BASIC_UCET_VK sub-contracts are considered. They are sorted descending by date
            // and the first one, the newest, is taken.
            var newestContract = (from x in contract.Contracts where x.Type == SYTEVIASubContractDto.ContractType.State orderby x.Date descending select (DateTime?)x.Date).FirstOrDefault();
                                    
            // The cast to DateTime? makes FirstOrDefault yield null rather than DateTime.MinValue
            // when nothing matches.
            if(newestContract != null)
            {
                return newestContract;
            }
                        
            return contract.Date;
        }

		/// <summary>
		/// Returns null for contract types outside both lists and an empty list when the contract
		/// or its parent cannot be found. Otherwise it returns the copied and computed values,
		/// ready to be saved.
		/// </summary>
		public List<ContractValueDto> GetCalculatedFields(Guid contractId, string contractTypeKey, List<ContractValueDto> dirtyFields, List<KeyValuePair<string, string>> SYTEVIA_CALC_fiels_copied_from_parent)
        {
            string[] allowedTypes = { "TRADING_STAV", "BASIC_STAV", "GOLD_STAV" };

			string[] allowedParentTypes = { "BASIC_NAVYSENI", "BASIC_VYBER", "GOLD_NAVYSENI", "GOLD_VYBER", "TRADING_NAVYSENI", "TRADING_VYBER" };
            if (!allowedTypes.Contains(contractTypeKey) && !allowedParentTypes.Contains(contractTypeKey))
                return null;

            List<ContractValueDto> retVal = new List<ContractValueDto>();

            ContractDto c = ContractService.FindWithParentAndSiblings(contractId);
            if (c == null || c.ParentContract == null)
                return retVal;

            // Dirty values overwrite the loaded ones, so the calculations below see unsaved edits.
            // Matching treats a null key or id on both sides as equal.
            foreach (var df in dirtyFields)
            {
                var f = c.Values.FirstOrDefault(v => v.Field?.Key == df.Field?.Key && v.Contract?.Id == df.Contract?.Id && v.Type?.Id == df.Type?.Id);
				if (f != null)
				{
					f.Value = df.Value;
					f.Label = df.Label;
				}
			}

			if (SYTEVIA_CALC_fiels_copied_from_parent != null)
			{
				// Each pair maps a child field key (Key) to a parent field key (Value). When the
				// parent has no such value, the pair is skipped.
				foreach (var keyValuePair in SYTEVIA_CALC_fiels_copied_from_parent.Select
				    (kvp => new Tuple<string, string>(kvp.Key, kvp.Value)))
				{
					ContractValueDto from = c.ParentContract?.Values.FirstOrDefault(f => f.Field?.Key == keyValuePair.Item2 && f.Type?.Id == c.ParentContract.Type?.Id);
					if (from != null)
					{
						ContractValueDto fieldDto = c.Values.FirstOrDefault(f => f.Field?.Key == keyValuePair.Item1 && f.Type?.Id == c.Type?.Id);
						// A missing child field gets a new value object that is returned but not
						// added to c.Values.
						if (fieldDto == null)
							fieldDto = new ContractValueDto()
							{
								Contract = c,
								Type = c.Type,
								Field = new ContractFieldDto() { Key = keyValuePair.Item1 }
							};

						fieldDto.Value = from.Value;
						fieldDto.Label = from.Label;
						retVal.Add(fieldDto);
					}
				}
			}

			// Top-up and withdrawal contracts get only the copied fields and no totals.
			if (allowedParentTypes.Contains(contractTypeKey))
				return retVal;

            // The totals are built from the parent contract, without attachments or concept
            // sub-contracts. Only the summed sub-contract values and the parent's initial value feed
            // the figures below.
            var syteviaContract = CreateSYTEVIAContract(c.ParentContract, loadAttachments:false, includeConcepts:false);

            DateTime currentMonth;

			// The cut-off date is taken from the edited CF_M_DAY, then from the stored CF_M_DAY,
			// and last from the parent's date. A value that fails to parse falls through to the
			// next source.
			var monthlyDateField = dirtyFields.FirstOrDefault(f => f.Field?.Key == "CF_M_DAY");
            if (monthlyDateField == null || !DateTime.TryParse(monthlyDateField.Value, out currentMonth))
            {
	            var dailyMonthlyDateField = c.Values.FirstOrDefault(f => f.Field?.Key == "CF_M_DAY" && f.Type?.Id == c.Type?.Id); 
				if (dailyMonthlyDateField == null || !DateTime.TryParse(dailyMonthlyDateField.Value, out currentMonth))
				{
					currentMonth = syteviaContract.Date;
				}
			}
			
			decimal investmentCommitted, investmentUncomitted;
			GetInvestment(syteviaContract, currentMonth, true, out investmentCommitted, out investmentUncomitted);

            decimal withdrawCommitted, withdrawUncomitted;
			GetWithdraw(syteviaContract, currentMonth, out withdrawCommitted, out withdrawUncomitted);

            int dailyPayment = 0;
            var monthlyPaymentField = dirtyFields.FirstOrDefault(f => f.Field?.Key == "CF_M_CASTKA");
            // A failed TryParse sets dailyPayment to 0. The stored CF_M_CASTKA is tried next, and
            // if it is missing or not numeric the payment stays 0.
            if (monthlyPaymentField == null || !int.TryParse(monthlyPaymentField.Value, out dailyPayment))
            {
	            var dailyPaymentField = c.Values.FirstOrDefault(f => f.Field?.Key == "CF_M_CASTKA" && f.Type?.Id == c.Type?.Id);
				if (dailyPaymentField != null)
		            int.TryParse(dailyPaymentField.Value, out dailyPayment);
			}

            // Each (int) cast truncates toward zero, so 12.9 becomes 12, and throws
            // OverflowException outside the int range. For example, a payment of 500, withdrawals
            // of 1000 committed and 200 uncommitted, and 1200 committed investment give a
            // ZHODNOCENI of 500.
            var calculatedData = new List<Tuple<string,string>>()
            {
                Tuple.Create<string, string>("DCF_CASTKA_VK_CELKEM", ((int)(investmentCommitted + investmentUncomitted)).ToString()),
                Tuple.Create<string, string>("DCF_CASTKA_VK_VYR", ((int)(investmentCommitted)).ToString()),
                Tuple.Create<string, string>("DCF_CASTKA_VK_NEVYR", ((int)(investmentUncomitted)).ToString()),

                Tuple.Create<string, string>("DCF_CASTKA_VB_CELKEM", ((int)(withdrawCommitted + withdrawUncomitted)).ToString()),
                Tuple.Create<string, string>("DCF_CASTKA_VB_VYR", ((int)(withdrawCommitted)).ToString()),
                Tuple.Create<string, string>("DCF_CASTKA_VB_NEVYR", ((int)(withdrawUncomitted)).ToString()),
                
                Tuple.Create<string, string>("DCF_CASTKA_ZHODNOCENI", ((int)(dailyPayment + withdrawCommitted + withdrawUncomitted - investmentCommitted)).ToString()),
            };

            foreach (Tuple<string,string> tuple in calculatedData)
            {
				// Existing computed fields are updated in place on the contract; missing ones are
				// created like the copied fields above.
				var calculatedField = c.Values.FirstOrDefault(f => f.Field?.Key == tuple.Item1 && f.Type?.Id == c.Type?.Id);
                if (calculatedField == null)
                {
                    calculatedField = new ContractValueDto()
                    {
                        Contract = c,
                        Type = c.Type,
                        Field = new ContractFieldDto()
                        {
                            Key = tuple.Item1
                        }
                    };
                }

                calculatedField.Value = tuple.Item2;
                retVal.Add(calculatedField);
            }

            return retVal;
        }

        /// <summary>
        /// Each of these properties returns a new array on every access.
        /// </summary>
        private string[] WithdrawUncommittedExclusionStates { get { return new string[] { "VYPLACENO", "KONCEPT", "VYBER_UKONCEN" }; } }
        private string[] ParentContractExclusionStates { get { return new string[] { "VYRAZENO", "SMLOUVA_UKONCENA" }; } }


        /// <summary>
        /// Sums withdrawal sub-contracts dated on or before stavDate, comparing dates only. If the
        /// parent is in an excluded state, both totals stay 0.
        /// </summary>
        private void GetWithdraw(SYTEVIAContractDto parentContract, DateTime stavDate, out decimal withdrawCommitted, out decimal withdrawUncomitted)
        {
            withdrawCommitted = 0;
            withdrawUncomitted = 0;

            if (ParentContractExclusionStates.Contains(parentContract.State.Key))
                return;

            foreach (var c in parentContract.Contracts.Where(c => c.Type == SYTEVIASubContractDto.ContractType.Withdraw))
            {
                if (c.Date.Date > stavDate.Date)
                    continue;

                // The committed and uncommitted checks are independent, so one withdrawal can add
                // to both totals.
                if(SyteviaConstants.WithdrawCommittedStates.Contains(c.State.Key))
                    withdrawCommitted += c.Value;

                // Any state not on the exclusion list counts as uncommitted, including states the
                // code does not list.
                if(!WithdrawUncommittedExclusionStates.Contains(c.State.Key))
                    withdrawUncomitted += c.Value;
            }
        }

        /// <summary>
        /// NAVYSENI_AKTIVNI is both the only committed state and one of the uncommitted exclusions,
        /// so no top-up is counted in both totals.
        /// </summary>
        private string[] AddCommittedStates { get { return new string[] { "NAVYSENI_AKTIVNI" }; } }
        private string[] AddUncommittedExclusionStates { get { return new string[] { "NAVYSENI_AKTIVNI", "KONCEPT", "VYRAZENO", "NAVYSENI_UKONCENO" }; } }

        /// <summary>
        /// Works like GetWithdraw but for Add sub-contracts. When includeParent is set, it can also
        /// add the parent's initial value to the committed total.
        /// </summary>
        private void GetInvestment(SYTEVIAContractDto parentContract, DateTime stavDate, bool includeParent, out decimal investmentCommitted, out decimal investmentUncomitted)
        {
            investmentCommitted = 0;
            investmentUncomitted = 0;

            if (ParentContractExclusionStates.Contains(parentContract.State.Key))
                return;

            foreach (var c in parentContract.Contracts.Where(c => c.Type == SYTEVIASubContractDto.ContractType.Add))
            {
                if (c.Date.Date > stavDate.Date)
                    continue;

                if(AddCommittedStates.Contains(c.State.Key))
                    investmentCommitted += c.Value;

                if(!AddUncommittedExclusionStates.Contains(c.State.Key))
                    investmentUncomitted += c.Value;
            }

            // The initial value counts only when the parent's state is in ParentCommittedStates.
            if (includeParent && ParentCommittedStates.Contains(parentContract.State.Key))
                investmentCommitted += parentContract.InitialValue;
        }
        #endregion

		#region Person, Coordinator, Marketing

		#region SYTEVIA Person

		/// <summary>
		/// Builds the contact detail from the person's company address. It returns null when the
		/// search finds nothing or finds no company address.
		/// </summary>
		public SyteviaContactDetailDto GetSyteviaPersonDetail(Guid id)
		{
			var personSearchResult = PersonSearchService.Search(new PersonSearchFilterDto {PersonId = id, TargetGroupOnly = false}, null, null, true);
			if (personSearchResult.TotalItems == 0)
				return null;

			var retVal = new SyteviaContactDetailDto();

			// The address type id is resolved through the AddressTypes lookup, because search rows
			// are matched on that id rather than on the enum.
			var typeId = AddressTypes.ET[AddressTypes.MapEnum(AddressTypes.AddressTypeEnum.Company)].Id;
			var businessyAddress = personSearchResult.CurrentData.FirstOrDefault(w => w.Address.AddressTypeId == typeId);
			if (businessyAddress == null)
				return null;

			retVal = SyteviaContactDetailDto.Create(businessyAddress);

			typeId = AddressTypes.ET[AddressTypes.MapEnum(AddressTypes.AddressTypeEnum.Postal)].Id;
			// A postal address is optional; when one is found it supplies the mail address and the
			// mail workplace.
			var correspondenceAddress = personSearchResult.CurrentData.FirstOrDefault(w => w.Address.AddressTypeId == typeId);
			if (correspondenceAddress != null)
			{
				retVal.MailAddress = correspondenceAddress.Address;
				retVal.MailWorkplaceId = correspondenceAddress.WorkplaceId.Value;
			}

			// The user is looked up by the Id of the company-address search row; when no user is
			// found, Login stays null.
			retVal.Login = SecurityService.GetUserByPersonId(businessyAddress.Id)?.Login;

			return retVal;
		}

		/// <summary>
		/// Returns Fail with ErrDuplicateLogin when the login belongs to another person, and Fail
		/// with the exception message on any error. On success it returns OK with the saved person.
		/// </summary>
		public OperationResultDto SavePerson(SyteviaContactDetailDto person)
		{
			try
			{
				var userWithLogin = SecurityService.GetUser(person.Login);
				if (userWithLogin != null && person.Id != userWithLogin.PersonId)
				{
					return new OperationResultDto {Result = OperationResultDto.OpResult.Fail, ErrorMessages = new[] {"ErrDuplicateLogin"}};
				}

				UserDto currentUser = null;
				// The user is resolved before saving. UserId is preferred, and a person whose Id
				// is still Guid.Empty has no user to find.
				if (person.UserId != null)
					currentUser = SecurityService.GetUser(person.UserId.Value);
				else if (person.Id != Guid.Empty)
					currentUser = SecurityService.GetUserByPersonId(person.Id);

				// The submitted login is kept because the person reference is replaced by the
				// result of SavePersonInternal.
				var oldLogin = person.Login;
				person = SavePersonInternal(person);

				// The work e-mail from the mail address wins when it is not blank; otherwise the
				// main address's work e-mail is used.
				var eMail = !string.IsNullOrWhiteSpace(person.MailAddress?.EmailWork) ? person.MailAddress.EmailWork : person.Address.EmailWork;

				if (currentUser != null)
				{
					// The user is saved only when at least one synced property differs, which
					// avoids a save when nothing changed.
					if (currentUser.Login != oldLogin || currentUser.Email != eMail ||
					    currentUser.Phone != person.Address.PhoneWork1 || currentUser.Name != person.PrintName)
					{
						currentUser.Email = eMail;
						currentUser.Login = oldLogin;
						currentUser.Phone = person.Address.PhoneWork1;
						currentUser.Name = person.PrintName;
						SecurityService.SaveUser(currentUser, false, true, false, false, null);
					}
				}

				return new OperationResultDto<SyteviaContactDetailDto> {Result = OperationResultDto.OpResult.OK, Data = person};
			}
			catch (Exception e)
			{
				// Exceptions are logged and turned into a Fail result, so callers never see them
				// thrown.
				Log.Error(e, e.Message);
				return new OperationResultDto {Result = OperationResultDto.OpResult.Fail, ErrorMessages = new[] {e.Message}};
			}
		}
		#endregion

		#endregion
	}
}
