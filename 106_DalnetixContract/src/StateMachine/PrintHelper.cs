/*
 * Fills a caller-supplied dictionary with template placeholders such as "[DATE]" or
 * "[AMOUNT0_FOR_X]", mapped to printable values for one contract, so that a document template can
 * be filled from it. PrepareData drives the work. It writes fixed contract, owner, supplier and
 * money keys. It then merges the contract's field values with empty values for unfilled fields and
 * with the parent contract's values renamed to "_PARENT]" keys, and passes each one through
 * FormatValue. FormatValue and the static Add*Placeholders helpers derive further keys by
 * inserting suffixes before the closing bracket of a base placeholder. Almost every key goes in
 * with Dictionary.Add, which throws on a key already present, so generated names must stay
 * distinct from each other and from keys the caller added beforehand.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.UP;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract.ET;
using Dalnetix.Contract.Service.Dto.Helper;
using Dalnetix.EnumerationTables;
using Dalnetix.Core.ServiceLocator;
using Serilog;

namespace Dalnetix.Contract.StateMachine
{
	/// <summary>
	/// Holds the data-access objects used to look up contract fields, workplaces, institutions and
	/// profile values while building placeholders; per-call options arrive through
	/// PrintHelperSettings.
	/// </summary>
	public class PrintHelper
	{
		private static readonly ILogger Log = Serilog.Log.ForContext<PrintHelper>();

		protected Dao.Contract.IContractDao ContractDao { get; set; }

		protected IWorkplaceDao WorkplaceDao { get; set; }

		protected IInstitutionDao InstitutionDao { get; set; }

		public IDfValueDao DfValueDao { get; set; }

		public PrintHelper(Dao.Contract.IContractDao contractDao, IWorkplaceDao workplaceDao, IInstitutionDao institutionDao, IDfValueDao dfValueDao)
		{
			ContractDao = contractDao;
			WorkplaceDao = workplaceDao;
			InstitutionDao = institutionDao;
			DfValueDao = dfValueDao;
		}

		/// <summary>
		/// Adds the contract's placeholders to result in a fixed order; later steps read keys
		/// written earlier, as the hours calculation reads [SUM] and [CF_HOURLY_WAGE].
		/// </summary>
		public void PrepareData(Dictionary<string, object> result, ContractDomain contract, PrintHelperSettings settings)
		{
			// Falls back to the creation date, then to DateTime.MinValue, so the date, month and
			// year keys always get a value.
			DateTime contractDate = contract.SignatureDate ?? contract.Adddate ?? DateTime.MinValue;
			CurrencyDto priCur = CurrencyTypes.ET.FirstOrDefault();
			CurrencyDto secCur = null;

			result.Add("[DATE]", contractDate.ToShortDateString());
			result.Add("[DISPLAY_NO]", contract.DisplayNumber());
			result.Add("[DISPLAY_NO_WITHOUT_YEAR]", contract.DisplayNumberWithoutYear());
			result.Add("[NO]", contract.Number);
			result.Add("[NO_WITHOUT_YEAR]", contract.NumberWithoutYear());
			result.Add("[SEQ_NO]", contract.SequenceNumber());
			result.Add("[COTYPE]", (contract.Type == null) ? string.Empty : contract.Type.Name);

			// states
			if (contract.States != null)
			{
				// Writes one key per known state, e.g. [COSTATE_<key>_DATE]; a state the contract
				// never reached gets an empty string, and no state keys are written at all when
				// States is null.
				foreach (var dramerex in ContractStates.ET)
				{
					var cs = contract.States.FirstOrDefault(s => s.State.Id == dramerex.Id);
					result.Add(String.Format("[COSTATE_{0}_DATE]", dramerex.Key), (cs == null) ? string.Empty : cs.Date.ToShortDateString());
				}
			}

			// contractor
			if (contract.Owner != null)
			{
				result.Add("[OWNER]", contract.Owner.Name);
				result.Add("[OWNER_TEL]", contract.Owner.Phone ?? "");
				result.Add("[OWNER_EMAIL]", contract.Owner.Email ?? "");

				// Each profile key must exist for the user group and have at least one
				// value for the owner, or the lookup result is dereferenced as null.
				if (settings.UPKeys.Count > 0)
				{
					var upService = Locator.Get<IUniversalProfilesService>("UniversalProfilesService");

					foreach (var upKey in settings.UPKeys)
					{
						var upItem = upService.FindByKey(UpGroupType.User, upKey);
						var upValue = upService.GetItems(contract.Owner.Id, null, upItem.Id).FirstOrDefault();
						result.Add("[OWNER_PROFILE_" + upKey + "]", upValue.Value);
					}
				}

				// Only the first detail record supplies the personal number.
				result.Add("[OWNER_PERSONAL_NO]",
							(contract.Owner.Details != null
							 && contract.Owner.Details.Count > 0)
							? contract.Owner.Details[0].PersonalNo
							: string.Empty);

				// [BUM] takes the signator's print name.
				if (contract.Signator != null)
				{
					result.Add("[BUM]", contract.Signator.PrintName);
				}
				else
				{
					result.Add("[BUM]", string.Empty);
				}
			}
			else
			{
				// Without an owner, the phone, email, personal number and profile keys are not
				// written at all; only [OWNER] and [BUM] appear, as empty strings.
				result.Add("[OWNER]", string.Empty);
				result.Add("[BUM]", string.Empty);
			}

			// supplier
			result.Add("[SUPPLIER]", contract.Supplier);
			result.Add("[RC]", contract.Rc);
			result.Add("[ICO]", contract.Ico);
			result.Add("[DIC]", contract.Dic);
			// Joined as "street, city, zip" even when parts are empty, so with only a city set the
			// result is ", <city>, ".
			result.Add("[ADDRESS]", String.Format("{0}, {1}, {2}", contract.Street, contract.City, contract.Zip));

			// money
			result.Add("[SUM]", contract.Amount().ToString("n0"));
			result.Add("[DESCRIPTION0]", contract.Description0);
			result.Add("[DESCRIPTION1]", contract.Description1);
			result.Add("[ACCOUNT_NO]", contract.AccountNumber);
			result.Add("[BANK]", contract.Bank);
			result.Add("[SPEC_SYMBOL]", contract.SpecSymbol);
			result.Add("[VAR_SYMBOL]", contract.Number);
			result.Add("[VAR_SYMBOL_NO_YEAR]", contract.VarSymbol);
			result.Add("[CONST_SYMBOL]", contract.ConstSymbol);
			result.Add("[SPECIALIST_DEPUTY]", contract.SpecialistDeputy);
			result.Add("[NEGOTIATOR]", contract.Negotiator);
			result.Add("[PROVIDER_SUPPLIER]", contract.ProviderName);
			result.Add("[PROVIDER_ADDRESS]", contract.ProviderAddress);
			result.Add("[PROVIDER_ICO]", contract.ProviderIco);

			// An empty abbreviation keeps the money keys printable when the currency table has no
			// entries.
			string priCurAbbrev = priCur != null ? priCur.Abbrev : string.Empty;
			string secCurAbbrev = secCur != null ? secCur.Abbrev : string.Empty;

			result.Add("[PRICUR_ABBREV]", priCurAbbrev);
			result.Add("[SECCUR_ABBREV]", secCurAbbrev);
			result.Add("[SLASH_IF_SECCUR_EXISTS]", secCur == null ? string.Empty : "/");
			result.Add("[SUMWPRICUR]", String.Format("{0:N2} {1}", contract.Amount(), priCurAbbrev));

			if (secCur != null)
			{
				throw new NotImplementedException("Secondary currency not implemented");
			}

			result.Add("[SUMWSECCUR]", string.Empty);

			// signator
			if (contract.Person != null)
			{
				result.Add("[PERSON]", contract.Person.PrintName);
			}
			else
			{
				result.Add("[PERSON]", string.Empty);
			}

			result.Add("[SIGNATURE_DATE]", contract.SignatureDate == null ? string.Empty : contract.SignatureDate.Value.ToString("d"));
			result.Add("[CONTRACT_MONTH_NUMBER]", contractDate.Month.ToString());
			result.Add("[CONTRACT_YEAR_NUMBER]", contractDate.Year.ToString());

			// Manufacturer and product keys are added only when that data exists, so otherwise a
			// template finds them missing rather than empty.
			var manufacturer = contract.Product != null && contract.Product.Brand != null ? contract.Product.Brand.Manufacturer : null;
			if (manufacturer != null)
			{
				result.Add("[MANUFACTURER_NAME]", manufacturer.Name);
				result.Add("[MANUFACTURER_IDNO1]", manufacturer.Idno1);
				result.Add("[MANUFACTURER_LINE1]", manufacturer.Line1);
				result.Add("[MANUFACTURER_CITY]", manufacturer.City);
				result.Add("[MANUFACTURER_ZIP]", manufacturer.Zip);
				result.Add("[MANUFACTURER_NOTE]", manufacturer.Note);
			}

			var product = contract.Product;
			if (product != null)
			{
				result.Add("[PRODUCT_NAME]", product.Name);
			}

			var person = contract.Person;
			// Current-person keys are written only when the contract person is also the supplier.
			if (person != null && person.Id == contract.SupplierId)
			{
				AddPersonPlaceholders(result, null, person, "PERSON_CURRENT");

				// Ordering by Primary descending puts a primary workplace first and falls back to
				// any other; a person without workplaces yields null, and AddWorkplacePlaceholders
				// then writes empty strings.
				Workplace primaryWorkplace = person.Workplaces.OrderByDescending(prac => prac.Primary).FirstOrDefault();
				AddWorkplacePlaceholders(result, null, primaryWorkplace, "PERSON_CURRENT");

				DramerexTypeDto dramerexPostalAddressType = AddressTypes.ET.FindByEnum(AddressTypes.AddressTypeEnum.Postal);
				DramerexTypeDto dramerexCompanyAddressType = AddressTypes.ET.FindByEnum(AddressTypes.AddressTypeEnum.Company);
				// The postal and company-address workplaces each prefer a primary one; if the
				// address type is missing from the table, the match is null.
				Workplace wPostalAddress = person.Workplaces.OrderByDescending(x => x.Primary)
														.FirstOrDefault(x => (dramerexPostalAddressType != null) && x.Address.AddressType.Id == dramerexPostalAddressType.Id);
				Workplace wCompanyAddress = person.Workplaces.OrderByDescending(x => x.Primary)
														.FirstOrDefault(x => (dramerexCompanyAddressType != null) && x.Address.AddressType.Id == dramerexCompanyAddressType.Id);
				// Three variants follow: SUPPLIER_INSTADDRESS uses the company address,
				// SUPPLIER_POST_OR_INST uses the postal address and falls back to the company one,
				// and SUPPLIER_POST_PLACE uses only the postal address, giving keys such as
				// [SUPPLIER_POST_OR_INST_CITY].
				Workplace wStreetAddress = wPostalAddress ?? wCompanyAddress;
				Workplace wPlace = wCompanyAddress;
				AddWorkplacePlaceholders(result, null, wPlace, "SUPPLIER_INSTADDRESS");
				wPlace = wStreetAddress;
				AddWorkplacePlaceholders(result, null, wPlace, "SUPPLIER_POST_OR_INST");
				wPlace = wPostalAddress;
				AddWorkplacePlaceholders(result, null, wPlace, "SUPPLIER_POST_PLACE");
			}

			// GetFields takes a batch of contract ids; here it gets just this one.
			List<ContractFieldDto> fields = ContractDao.GetFields(new[] { contract.Id }).Select(f => f.CreateDto()).ToList();

			List<ContractValueDto> coValues = contract.Values.Select(v => v.CreateDto()).ToList();
			// Fields defined for the contract that have no value in contract.Values are added with
			// an empty value and label, so their placeholders still exist in the output.
			coValues.AddRange(fields.Where(f => !coValues.Any(v => v.Field.Equals(f)))
										.Select(f => new ContractValueDto
										{
											Value = string.Empty,
											Label = string.Empty,
											Field = f
										}));

			//set of values of parent Contract
			if (contract.ParentContract != null)
			{
				List<ContractFieldDto> fieldsParent = ContractDao.GetFields(new[] { contract.ParentContract.Id }).Select(f => f.CreateDto()).ToList();

				List<ContractValueDto> coValuesParent = contract.ParentContract.Values.Select(v => v.CreateDto()).ToList();
				// Replace turns e.g. "[PRICE]" into "[PRICE_PARENT]", so parent values get keys
				// distinct from the child's.
				coValuesParent.ForEach(v => v.Field.PlaceHolder = v.Field.PlaceHolder.Replace("]", "_PARENT]"));

				// Parent fields without a value get new field DTOs carrying the renamed
				// placeholder instead of the original field.
				List<ContractValueDto> coValuesEmptyParent = fieldsParent.Where(f => !coValuesParent.Any(v => v.Field.Equals(f)))
															.Select(f => new ContractValueDto
															{
																Contract = contract.ParentContract.CreateDto(),
																Value = string.Empty,
																Label = string.Empty,
																Field = new ContractFieldDto
																		{
																			Id = f.Id,
																			PlaceHolder = f.PlaceHolder.Replace("]", "_PARENT]"),
																			Key = f.Key,
																			Type = f.Type,
																			ValueList = f.ValueList
																		}
															}).ToList();
				coValues.AddRange(coValuesParent);
				coValues.AddRange(coValuesEmptyParent);
			}

			// FormatValue may rewrite the value and label and add its own derived keys before the
			// base key is checked below.
			foreach (ContractValueDto coValue in coValues)
			{
				string fieldValue = coValue.Value;
				string fieldLabel = coValue.Label;
				FormatValue(result, coValue, settings, ref fieldValue, ref fieldLabel);

				// Only the first value for a placeholder is written; for "[PRICE]" the three keys
				// are "[PRICE]", "[PRICE_LABEL]" and "[PRICE_DISPLAYNAME]".
				if (!result.ContainsKey(coValue.Field.PlaceHolder))
				{
					result.Add(coValue.Field.PlaceHolder, fieldValue);
					result.Add(coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_LABEL"), fieldLabel);
					result.Add(coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_DISPLAYNAME"), coValue.Field.DisplayName);
				}
			}

			if (contract.Signator != null)
			{
				throw new NotImplementedException("Signator not implemented");
			}
			result.Add("[FUNKCE]", "");
			// The custom format uses a literal space as its group separator, so 1234.5 prints as
			// "1 234.50" (decimal mark from the current culture), followed by the currency
			// abbreviation.
			result.Add("[TOTAL_AMOUNT]", contract.Amount().ToString("# ##0.00") + " " + priCur.Abbrev);
			result.Add("[RELATED_DISPLAY_NO]", contract.DisplayRelNumber());

			// entries
			foreach (DramerexTypeDto type in CoEntryPurposes.ET)
			{
				string typeKey = type.Key;
				CoEntry[] entries = contract.Entries.Where(e => e.AmountFor != null
																&& e.AmountFor.Key == typeKey)
													.ToArray();

				// Exactly MaxEntryCount slots are written per purpose. With 3 slots and one
				// matching entry, slot 0 holds its data and slots 1 and 2 get "0" amounts and
				// empty strings. Entries past the last slot show up only in the sums below.
				for (int i = 0; i < settings.MaxEntryCount; ++i)
				{
					string amountDescFor = String.Format("[AMOUNTDESC{0}_FOR_{1}]", i, typeKey);
					string dueDateFor = String.Format("[DUEDATE{0}_FOR_{1}]", i, typeKey);

					string propAmountFor = String.Format("[PROPOSEDAMOUNT{0}_FOR_{1}]", i, typeKey);
					string amountFor = String.Format("[AMOUNT{0}_FOR_{1}]", i, typeKey);
					string costCenterNameFor = String.Format("[CCENTER{0}_NAME_FOR_{1}]", i, typeKey);

					string propertyWPriCurAmountFor = String.Format("[PROPOSEDAMOUNTWPRICUR{0}_FOR_{1}]", i, typeKey);
					string amountWPriCurFor = String.Format("[AMOUNTWPRICUR{0}_FOR_{1}]", i, typeKey);

					string propertyWSecCurAmountFor = String.Format("[PROPOSEDAMOUNTWSECCUR{0}_FOR_{1}]", i, typeKey);
					string amountWSecCurFor = String.Format("[AMOUNTWSECCUR{0}_FOR_{1}]", i, typeKey);

					if (i < entries.Length)
					{
						CoEntry e = entries[i];
						result.Add(amountDescFor, e.AmountDescription);
						result.Add(dueDateFor, e.DueDate == null ? string.Empty : e.DueDate.Value.ToString("d"));

						result.Add(propAmountFor, e.ProposedAmount.ToString("N2"));
						result.Add(amountFor, e.Amount.ToString("N2"));
						result.Add(costCenterNameFor, e.CostCenter.Name);

						result.Add(propertyWPriCurAmountFor, String.Format("{0:N2} {1}", e.ProposedAmount, priCurAbbrev));
						result.Add(amountWPriCurFor, String.Format("{0:N2} {1}", e.Amount.ToString("N2"), priCurAbbrev));

						if (secCur != null)
						{
							throw new NotImplementedException("Secondary currency not implemented");
						}

						result.Add(propertyWSecCurAmountFor, string.Empty);
						result.Add(amountWSecCurFor, string.Empty);
					}
					else
					{
						result.Add(amountDescFor, "");
						result.Add(dueDateFor, "");

						result.Add(propAmountFor, "0");
						result.Add(amountFor, "0");
						result.Add(costCenterNameFor, "");

						result.Add(propertyWPriCurAmountFor, "");
						result.Add(amountWPriCurFor, "");

						result.Add(propertyWSecCurAmountFor, "");
						result.Add(amountWSecCurFor, "");
					}
				}

				// suma
				string sumKey = string.Format("[PROPOSEDAMOUNTSUM_FOR_{0}]", typeKey);
				// Sums cover every matching entry, not only those that fit in the slots; with no
				// entries they print as zero in N2 format, e.g. "0.00".
				Decimal sum = entries.Sum(e => e.ProposedAmount);
				result.Add(sumKey, sum.ToString("N2"));

				sumKey = string.Format("[PROPOSEDAMOUNTSUMWPRICUR_FOR_{0}]", typeKey);
				result.Add(sumKey, string.Format("{0} {1}", sum.ToString("N2"), priCurAbbrev));

				sumKey = string.Format("[PROPOSEDAMOUNTSUMWSECCUR_FOR_{0}]", typeKey);

				if (secCur != null)
				{
					throw new NotImplementedException("Secondary currency not implemented");
				}

				result.Add(sumKey, "");

				sumKey = string.Format("[AMOUNTSUM_FOR_{0}]", typeKey);
				var sum2 = entries.Sum(e => e.Amount);
				result.Add(sumKey, sum2.ToString("N2"));

				sumKey = string.Format("[AMOUNTSUMWPRICUR_FOR_{0}]", typeKey);
				result.Add(sumKey, string.Format("{0} {1}", sum2.ToString("N2"), priCurAbbrev));

				sumKey = string.Format("[AMOUNTSUMWSECCUR_FOR_{0}]", typeKey);

				if (secCur != null)
				{
					throw new NotImplementedException("Secondary currency not implemented");
				}

				result.Add(sumKey, "");
			}

			// Runs only when an hourly-wage placeholder exists. Both strings are parsed with the
			// current culture, and a failed parse leaves 0. For [SUM] "12,000" and a wage of
			// "150", the hours are 80, printed as "80.00"; a zero wage gives 0, which "###.00"
			// prints as ".00".
			if (result.ContainsKey("[CF_HOURLY_WAGE]"))
			{
				decimal hourly;
				decimal.TryParse(result["[CF_HOURLY_WAGE]"].ToString(), out hourly);
				decimal per;
				decimal.TryParse(result["[SUM]"].ToString(), out per);
				decimal hours = hourly == 0 ? 0 : per / hourly;
				result.Add("[HOURS_WORKED]", hours.ToString("###.00"));
			}

			result.Add("[PARENT_DISPLAY_NO]", contract.ParentContract != null ? contract.ParentContract.DisplayNumber() : string.Empty);
			result.Add("[PARENT_NO]", contract.ParentContract != null ? contract.ParentContract.Number : string.Empty);

			// Supplier-Institution
			Institution inst = contract.SupplierType == (int)BeTypes.Institution
															? InstitutionDao.Find(contract.SupplierId)
															: null;

			AddInstitutionPlaceholders(result, inst, null, null);
			AddProfilePlaceholder(result, contract.SupplierId);
			result.Add("[COSTATETYPE]", contract.State == null ? string.Empty : contract.State.Name);

			result.Add("[SUM2]", contract.Amount().ToString("n2"));
			// The invariant culture gives a fixed format regardless of the current culture, e.g.
			// 1234.5 as "1,234.50".
			result.Add("[SUM2_EN]", contract.Amount().ToString("n2", CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Rewrites the raw stored string by field type through the ref parameters and, for some
		/// types, adds extra keys derived from the field's placeholder; types not listed here leave
		/// the value unchanged.
		/// </summary>
		private void FormatValue(
				Dictionary<string, object> result,
				ContractValueDto coValue,
				PrintHelperSettings settings,
				ref string fieldValue,
				ref string fieldLabel)
		{
			switch (coValue.Field.Type)
			{
				case "date":
				case "datetime":
					try
					{
						DateTime date;
						// Parsed with the current culture; "d" gives the short date and "g" the
						// short date plus time, and unparsable text becomes empty.
						if (DateTime.TryParse(fieldValue, out date))
						{
							fieldValue = date.ToString(coValue.Field.Type == "date" ? "d" : "g");
						}
						else
						{
							fieldValue = "";
						}
					}
					catch
					{
						fieldValue = "";
					}
					break;
				case "double":
					try
					{
						// The stored number is read with invariant culture; with
						// NumberDecimalDigits set to 3, "1234.5" becomes "1,234.500" in an English
						// culture. A null setting leaves the format as "N", which uses the
						// culture's default number of digits.
						fieldValue = Double.Parse(fieldValue, CultureInfo.InvariantCulture).ToString("N" + settings.NumberDecimalDigits);
					}
					catch
					{
						fieldValue = "";
					}
					break;
				case "integer":
					try
					{
						// Without the thousand-separator setting the stored text passes through
						// unchanged and unchecked; with it, "1234567" becomes "1,234,567" in an
						// English culture, and unparsable text becomes empty.
						if (settings.ExportNumbersWithThousandSeparator)
						{
							fieldValue = int.Parse(fieldValue, CultureInfo.InvariantCulture).ToString("N0");
						}
					}
					catch
					{
						fieldValue = "";
					}
					break;
				case "multivalue":
					try
					{
						// Items are stored separated by "|"; with separator ", " the value "a|b"
						// prints as "a, b".
						fieldValue = coValue.Value.Replace("|", settings.PrintSeparatorForMultiValue);
						fieldLabel = coValue.Label.Replace("|", settings.PrintSeparatorForMultiValue);
						// The extra key wraps the placeholder's inner text, so "[COLORS]" gives
						// "[CHECKBOX_COLORS]". It holds the selected items and every item of the
						// field's value list for checkbox rendering.
						result.Add(
								"[CHECKBOX_" + coValue.Field.PlaceHolder.Substring(1, coValue.Field.PlaceHolder.Length - 2) + "]",
								new CoMultiValueRenderable()
								{
									SelectedItems = coValue.Value.Split('|').ToList(),
									AllItems = coValue.Field.ValueList.Select(x => x.Value).ToList()
								}
						);
					}
					catch (Exception e)
					{
						// Any failure here, including a duplicate key, blanks both value and label
						// and is logged with the field and contract identifiers.
						fieldValue = "";
						fieldLabel = "";
						Log.Error(
								e,
								"Error printing multivalue value key {cofieldkey} placeholder {placeholder} value {value} for contract {contractId}.",
								coValue?.Field?.Key,
								coValue?.Field?.PlaceHolder,
								coValue?.Value,
								coValue?.Contract?.Id);
					}
					break;
				case "person_from_database":
					List<Workplace> workplaces = new List<Workplace>();

					// A value that is not a Guid leaves the list empty, so the person and address
					// keys are still written, with empty or null values.
					if (Guid.TryParse(fieldValue, out var personId))
					{
						workplaces = WorkplaceDao.PersonFindWithWorkplace(new Guid(fieldValue), null, true, false)
												 .OrderByDescending(w => w.Primary)
												 .ToList();
					}

					// Person keys hang off the field placeholder, e.g. "[X_PRINTNAME]"; the person
					// comes from the first workplace in primary-first order.
					AddPersonPlaceholders(result, coValue, workplaces.Count > 0 && workplaces[0] != null
															? workplaces[0].Person
															: null, null);

					// These are the same three address variants as for the supplier, but the
					// suffixes go onto the field placeholder, e.g. "[X_POST_PLACE_ZIP]".
					Workplace postalAddress = AddressTypes.ET.FindByEnum(AddressTypes.AddressTypeEnum.Postal) == null
													  ? null
													  : workplaces.OrderByDescending(x => x.Primary)
																  .FirstOrDefault(x => x.Address.AddressType.Id == AddressTypes.ET.FindByEnum(AddressTypes.AddressTypeEnum.Postal).Id);
					Workplace companyAddress = workplaces.OrderByDescending(x => x.Primary)
														 .FirstOrDefault(x => x.Address.AddressType.Id == AddressTypes.ET.FindByEnum(AddressTypes.AddressTypeEnum.Company).Id);
					Workplace streetAddress = postalAddress == null ? companyAddress : postalAddress;
					Workplace place = companyAddress;
					AddWorkplacePlaceholders(result, coValue, place, "INSTADDRESS");
					place = streetAddress;
					AddWorkplacePlaceholders(result, coValue, place, "POST_OR_INST");
					place = postalAddress;
					AddWorkplacePlaceholders(result, coValue, place, "POST_PLACE");
					break;

				case "institution_from_database":
					Institution institution = null;

					// An invalid or unknown id leaves institution null, so every "[X_INST_*]" key
					// gets a blank value.
					if (Guid.TryParse(fieldValue, out var institutionId))
					{
						institution = InstitutionDao.Find(institutionId);
					}

					AddInstitutionPlaceholders(result, institution, coValue, null);
					break;

				case "combo_workplaces":
					Workplace predefinedWorkplace = null;

					// new Guid throws on malformed text; the catch treats that, like a failed
					// lookup, as a missing workplace, so all twelve suffixed keys below become
					// empty strings.
					if (!string.IsNullOrEmpty(fieldValue))
					{
						try
						{
							predefinedWorkplace = WorkplaceDao.Find(new Guid(fieldValue));
						}
						catch
						{
							predefinedWorkplace = null;
						}
					}

					result.Add(coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_INST_NAME"), predefinedWorkplace == null ? "" : predefinedWorkplace.Institution.Name);
					result.Add(coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_INST_STREET"), predefinedWorkplace == null ? "" : predefinedWorkplace.Institution.Address.Line1);
					result.Add(coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_INST_CITY"), predefinedWorkplace == null ? "" : predefinedWorkplace.Institution.Address.City);
					result.Add(coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_INST_ZIP"), predefinedWorkplace == null ? "" : predefinedWorkplace.Institution.Address.Zip);
					result.Add(coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_INST_DISTRICT"), predefinedWorkplace == null ? "" : predefinedWorkplace.Institution.Address.Parish);
					result.Add(coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_INST_PRINT_ADR"), predefinedWorkplace == null ? "" : predefinedWorkplace.Institution.Address.PrintName);
					result.Add(coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_WPL_STREET"), predefinedWorkplace == null ? "" : predefinedWorkplace.Address.Line1);
					result.Add(coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_WPL_CITY"), predefinedWorkplace == null ? "" : predefinedWorkplace.Address.City);
					result.Add(coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_WPL_ZIP"), predefinedWorkplace == null ? "" : predefinedWorkplace.Address.Zip);
					result.Add(coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_WPL_DISTRICT"), predefinedWorkplace == null ? "" : predefinedWorkplace.Address.Parish);
					result.Add(coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_WPL_PRINT_ADR"), predefinedWorkplace == null ? "" : predefinedWorkplace.Address.PrintName);
					result.Add(coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_WPL_COUNTRY"), predefinedWorkplace == null ? "" : predefinedWorkplace.Address.Country == null ? "" : Resources.ET.Translations.GetLocalizedCountryName(predefinedWorkplace.Address.Country.Idno1, predefinedWorkplace.Address.Country.Name));
					break;
			}
		}

		/// <summary>
		/// Writes address, contact, specialisation and position keys for one workplace, then that
		/// workplace's institution keys with the same prefix; a null workplace or address gives
		/// empty strings. Without a field the keys read "[PREFIX_CITY]"; with one they are inserted
		/// before the placeholder's bracket, so prefix "POST_PLACE" on "[X]" gives
		/// "[X_POST_PLACE_CITY]".
		/// </summary>
		private static void AddWorkplacePlaceholders(Dictionary<string, object> result, ContractValueDto coValue, Workplace w, string prefix)
		{
			var emails = new Dictionary<string, string>
						 {
							 { "ADDLINE1", w?.Address?.Line1 ?? string.Empty },
							 { "CITY", w?.Address?.City ?? string.Empty },
							 { "ZIP", w?.Address?.Zip ?? string.Empty },
							 { "PRINTADDRESS", w?.Address?.PrintName ?? string.Empty },
							 { "PARISH", w?.Address?.Parish ?? string.Empty },
							 { "EMAILWORK", w?.Address?.EmailWork ?? string.Empty },
							 { "EMAILHOME", w?.Address?.EmailHome ?? string.Empty },
							 { "CELLPHONE", w?.Address?.PhoneCell ?? string.Empty },
							 { "PHONEWORK1", w?.Address?.PhoneWork1 ?? string.Empty },
							 { "COUNTRY", w?.Address?.Country == null ? string.Empty : Resources.ET.Translations.GetLocalizedCountryName(w.Address.Country.Idno1, w.Address.Country.Name) },
							 { "SPEC1", w?.Spec1?.Name ?? string.Empty },
							 { "SPEC2", w?.Spec2?.Name ?? string.Empty },
							 { "SPEC3", w?.Spec3?.Name ?? string.Empty },
							 { "POSITION", w?.Position?.Name ?? string.Empty }
						 };

			foreach (var i in emails)
			{
				String key = (!String.IsNullOrEmpty(prefix) ? prefix + "_" : string.Empty) + i.Key;
				var k = coValue == null ? "[" + key + "]" : coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_" + key);
				result.Add(k, i.Value);
			}

			AddInstitutionPlaceholders(result, w?.Institution, coValue, prefix);
		}

		/// <summary>
		/// Writes name, identity, gender and salutation keys for one person, using the same key
		/// scheme as the workplace helper. A null person gives empty strings, and the salutation
		/// falls back to the unknown form for any gender other than "M" or "F".
		/// </summary>
		private static void AddPersonPlaceholders(Dictionary<string, object> result, ContractValueDto coValue, Person p, string prefix)
		{
			var emails = new Dictionary<string, string>
						 {
							 { "PRINTNAME", (p == null) ? string.Empty : p.PrintName },
							 { "SORTNAME", (p == null) ? string.Empty : p.SortName },
							 { "LASTNAME", (p == null) ? string.Empty : p.LastName },
							 { "FIRSTNAME", (p == null) ? string.Empty : p.FirstName },
							 { "TITLE1", (p == null) ? string.Empty : p.Title1 },
							 { "TITLE2", (p == null) ? string.Empty : p.Title2 },
							 { "BIRTHNUMBER", (p == null) ? string.Empty : p.BirthNumber },
							 { "BIRTHDATE_SHORT", (p == null || p.BirthDate == null) ? string.Empty : p.BirthDate.Value.ToShortDateString() },
							 { "BIRTHDATE_d.M.yyyy", (p == null || p.BirthDate == null) ? string.Empty : p.BirthDate == null ? string.Empty : p.BirthDate.Value.ToString("d.M.yyyy") },
							 { "ICO", (p == null ? string.Empty : p.Ico) },
							 { "IDNO1", (p == null ? string.Empty : p.Idno1) },
							 { "IDNO2", (p == null ? string.Empty : p.Idno2) },
							 { "IDNO3", (p == null ? string.Empty : p.Idno3) },
							 { "PERSONTYPE", (p == null ? string.Empty : p.PersonType == null ? string.Empty : p.PersonType.Name) },
							 { "GENDER", (p == null ? string.Empty : p.Gender == "M" ? Resources.Strings.Messages.genderItemMale : (p.Gender == "F" ? Resources.Strings.Messages.genderItemFemale : string.Empty)) },
							 { "SALUTATION", (p == null ? string.Empty : p.Gender == "M"
																				? Resources.Resource.Localize(() => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.SalutationMale)
																				: (p.Gender == "F"
																					   ? Resources.Resource.Localize(() => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.SalutationFemale)
																					   : Resources.Resource.Localize(() => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.SalutationUnknown)))}
						 };

			foreach (var i in emails)
			{
				String key = (!String.IsNullOrEmpty(prefix) ? prefix + "_" : string.Empty) + i.Key;
				var k = coValue == null ? "[" + key + "]" : coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_" + key);
				result.Add(k, i.Value);
			}
		}

		/// <summary>
		/// Writes institution keys using the shared key scheme.
		/// </summary>
		private static void AddInstitutionPlaceholders(Dictionary<string, object> result, Institution inst, ContractValueDto coValue, string prefix)
		{
			var payeeInstitution = new Dictionary<string, string>
								   {
									   { "INST_NAME", inst?.Name ?? string.Empty },
									   { "INST_STREET", inst?.Address?.Line1 ?? string.Empty },
									   { "INST_CITY", inst?.Address?.City ?? string.Empty },
									   { "INST_ZIP", inst?.Address?.Zip ?? string.Empty },
									   { "INST_DISTRICT", inst?.Address?.Parish ?? string.Empty },
									   { "INST_PRINT_ADR", inst?.Address?.PrintName ?? string.Empty },
									   { "INST_EMAIL", inst?.Address?.EmailWork ?? string.Empty },
									   { "INST_PHONE", inst?.Address?.PhoneWork1 ?? string.Empty }
								   };

			// The values added from here on keep null when the institution or the property is
			// null, unlike the eight values above, which are coerced to empty strings.
			payeeInstitution.Add("INST_ICO", inst?.Ico);
			payeeInstitution.Add("INST_DIC", inst?.Dic);
			payeeInstitution.Add("INST_IBAN", inst?.IBAN);
			payeeInstitution.Add("INST_IDNO1", inst?.Idno1);
			payeeInstitution.Add("INST_IDNO2", inst?.Idno2);
			payeeInstitution.Add("INST_IDNO3", inst?.Idno3);
			payeeInstitution.Add("INST_TYPE", inst?.InstitutionType?.Name);

			foreach (var i in payeeInstitution)
			{
				String key = (!String.IsNullOrEmpty(prefix) ? prefix + "_" : string.Empty) + i.Key;
				var k = coValue == null ? "[" + key + "]" : coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, "_" + key);
				result.Add(k, i.Value);
			}
		}

		/// <summary>
		/// Adds one "[DF_&lt;item id&gt;]" key for each profile item that has supplier values not
		/// tied to a user. When an item has several such values the first one returned is used, and
		/// a null or empty value becomes an empty string.
		/// </summary>
		private void AddProfilePlaceholder(Dictionary<string, object> result, Guid contractSupplierId)
		{
			foreach (var item in DfValueDao.FindValue(null, contractSupplierId, null, null).Where(v => v.User == null).GroupBy(v => v.DfItem.Id)
											   .ToDictionary(x => x.Key, x => x.Select(e => e.Value).FirstOrDefault()))
			{
				result.Add($"[DF_{item.Key}]", !String.IsNullOrEmpty(item.Value) ? item.Value : String.Empty);
			}
		}

		/// <summary>
		/// Per-call options. MaxEntryCount sets the number of slots per entry purpose. UPKeys must
		/// be non-null because its Count is read whenever the contract has an owner.
		/// NumberDecimalDigits may be null to use the culture's default decimals.
		/// </summary>
		public class PrintHelperSettings
		{
			public int MaxEntryCount { get; set; }

			public List<string> UPKeys { get; set; }

			public string PrintSeparatorForMultiValue { get; set; }

			public bool ExportNumbersWithThousandSeparator { get; set; }

			public int? NumberDecimalDigits { get; set; }
		}
	}
}
