/*
 * Registers a SYTEVIA person and calculates commissions on contracts. SavePersonInternal stores
 * the contact, an optional postal address and, for a new person, a user with a personal cost
 * centre, then reloads the saved detail. Action_SYTEVIA_PROVIZE finds the ziskatel from the
 * contract or its parent and applies the skip rules and the minimal-investment rules. It then
 * builds the chain of the ziskatel plus managers and loads their active RamcovaSmlouva rows
 * through GetActiveRamcoveSmlouvy. CalcCurrentCommission sets CurrentCommission on those rows, and
 * UpdateCommissions stores them as INITIAL_DEPOSIT.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

using Dalnetix.Contract.Dao.Contract.Domain;

using Dalnetix.SYTEVIA.Service.Contract;
using Dalnetix.SYTEVIA.Service.Contract.Dto;

using Dalnetix.Security.Service.Contract.DTO;

using Spring.Transaction.Interceptor;

namespace Dalnetix.SYTEVIA.Service
{
	public partial class SYTEVIAContractService : IJOIContractService
	{
		/// <summary>
		/// Zaregistrovat uživatele s cost centrem, maily a adresama
		/// </summary>
		/// <param name="dto">Osoba</param>
		/// <returns>Uložená osoba</returns>
		[Transaction]
		SyteviaContactDetailDto SavePersonInternal(SyteviaContactDetailDto dto)
		{
			var institution = new InstitutionDto { Id = SyteviaConstants.MotherOfAllInstitutions };
			var geoUnit = GeoUnits.ET["SYTEVIA"];
			// Taken before any save, so the later branches know whether the person existed before
			// this call.
			var isNew = dto.Id == Guid.Empty;

			dto.Institution = institution;
			dto.Address.GeoUnit = geoUnit;
			dto.Address.Parish = geoUnit.Name;

			
			// Uložit email a osobní údaje
			var personSimpleDto = ContactDetailService.Save(dto, true);
			// The same dto is reused for the postal address: Id is set to the saved person's id
			// and Address is swapped for MailAddress. Without a mail address, an existing person
			// loses stored mail addresses, while a new person has none to delete.
			if (dto.MailAddress != null)
			{
				dto.Id = personSimpleDto.Id;
				dto.Address = dto.MailAddress;
				dto.Address.AddressTypeId = AddressTypes.ET.FindByEnum(AddressTypes.AddressTypeEnum.Postal).Id;
				dto.Address.GeoUnit = geoUnit;
				dto.Address.Parish = geoUnit.Name;
				dto.WorkplaceId = dto.MailWorkplaceId;
				ContactDetailService.SaveAddressForPerson(dto, false);
			}
			else if (!isNew)
			{
				ContactDetailService.DeleteMailAddresses(personSimpleDto.Id);
			}

			if (isNew)
			{
				// Login falls back to the work email when none was given.
				var user = new UserDto
				{
					Email = personSimpleDto.Address.EmailWork,
					Login = dto.Login ?? personSimpleDto.Address.EmailWork,
					Name = personSimpleDto.PrintName,
					PersonId = personSimpleDto.Id,
					Phone = personSimpleDto.Address.PhoneWork1
				};

				user = SecurityService.SaveUser(user, false, false, false, false, null);

				// The cost centre number is the user count plus one, padded to six digits; a count
				// of 41 gives "W000042".
				int count = UserDao.GetCount();

				//Vytvořit nový cost centrum
				string no = "W" + $"{(++count)}".PadLeft(6, '0');
				var group = CcGroupTypes.PersonalCostCenter.FirstOrDefault();

				var cc = new CostCenter { Name = user.Name, CcGroup = new CcGroup { Id = group.Id }, No = no };
				cc = CostCenterDao.Save(cc);

				// The user is read back through UserDao so the cost centre can be attached and
				// saved on it.
				var authUser = UserDao.Find(user.Id, false);
				authUser.CostCenter = cc;
				UserDao.Save(authUser);
			}

			// The result is read fresh by id rather than built from the input dto.
			return GetSyteviaPersonDetail(personSimpleDto.Id);
		}

		/// <summary>
		/// Nastavit a spočítat provize
		/// </summary>
		/// <param name="contractId">id smlouvy</param>
		/// <returns>se povedlo</returns>
		[Transaction]
		public bool Action_SYTEVIA_PROVIZE(Guid contractId)
		{
			// The public entry always applies the minimal-investment check; only the recursive
			// recalculation turns it off.
			return Action_SYTEVIA_PROVIZE(contractId, true);
		}

		bool Action_SYTEVIA_PROVIZE(Guid contractId, bool checkMinimalInvestment)
		{
			var contract = ContractService.Find(contractId, false);
			Guid ziskatelId;
			// Base types use the contract's own ziskatel and navyseni types use the parent's. Any
			// other type ends with true and no commission.
			if (SyteviaConstants.BaseTypes.Contains(contract.Type.Key))
			{
				ziskatelId = GetZiskatelPersonId(contract);
			}
			else if (SyteviaConstants.NavyseniTypes.Contains(contract.Type.Key))
			{
				ziskatelId = GetZiskatelPersonId(ContractService.Find(contract.ParentContract.Id, false));
			}
			else
			{
				return true;
			}

			// Yearly increases for a ziskatel in an org unit with Idno1 "B" only get a note here
			// and no commission.
			if (OrgStructureService.GetOgrUnitForEmp(ziskatelId, null).Any(o => o.Idno1 == "B") && contract.Type.Key == "BASIC_NAVYSENI")
			{
				Log.Information($"Contract '{contract.Id}': provize z výročního navýšení pro strukturu B se počítají až s měsíčním zpožděním po výročí");
				SaveNoteToContract(contractId, "Provize z výročního navýšení pro strukturu B", $"Provize z navýšení pro strukturu B  se počítají až s měsíčním zpožděním po výročí.");
				return true;
			}
			//pokud je málo investovaná částka, neplatí se provize.
			//při dosažení na minimum se spočítají i zpětně uplynulé vklady

			if (checkMinimalInvestment)
			{
				// The minimum is checked on the root contract (the parent if present, else this
				// one), up to the date of the contract being processed.
				var contr = GetContract(contract.ParentContract?.Id ?? contractId, false);
				if (SyteviaConstants.MinimalInvestments.ContainsKey(contr.Type.Key))
				{
					var dateFrom = contr.Id == contractId ? contr.Date : contr.Contracts.First(c => c.Id == contractId).Date;
					var cVal = GetValue(contr, true, dateFrom);
					if (cVal < SyteviaConstants.MinimalInvestments[contr.Type.Key])
					{
						Log.Information($"Contract '{contractId}':Nízká investovaná částka - pouze {cVal:g0} z {SyteviaConstants.MinimalInvestments[contr.Type.Key]:g0}, provize se nepočítají");
						SaveNoteToContract(contractId, "Provize z počátečního vkladu", $"Nízká investovaná částka - pouze {cVal:N0} z {SyteviaConstants.MinimalInvestments[contr.Type.Key]:N0}, provize se nepočítají");
						return true;
					}
					// If the value the day before was still below the minimum, this contract is
					// the one that crossed it. For example, with a minimum of 100000, 80000 before
					// and 120000 now, the root and every Add sub-contract are recalculated.
					// Passing false skips this block, so the recursion stops after one level.
					cVal = GetValue(contr, true, dateFrom.AddDays(-1));
					if (cVal < SyteviaConstants.MinimalInvestments[contr.Type.Key])
					{
						if (contractId != contr.Id)
						{
							Log.Information($"Poprvé dosaženo minima investičního produktu, spočítat provize i pro předchozí vklady");
							SaveNoteToContract(contractId, "Provize z počátečního vkladu", $"Dosažen limit {SyteviaConstants.MinimalInvestments[contr.Type.Key]:N0}, počítá se provizi pro tuto smlouvu a i zpětně.");
						}
						Action_SYTEVIA_PROVIZE(contr.Id, false);
						foreach (var c in contr.Contracts.Where(c => c.Type == SYTEVIASubContractDto.ContractType.Add))
						{
							Action_SYTEVIA_PROVIZE(c.Id, false);
						}
					}
				}
			}

			// Order matters: the ziskatel comes first, then managers in the order FindManagers
			// returns, because each later supplier only gets the percentage above what earlier
			// ones received.
			var suppliers = new List<Guid> { ziskatelId };
			suppliers.AddRange(OrgStructureService.FindManagers(ziskatelId, false));

			var ramcoveSmlouvy = GetActiveRamcoveSmlouvy(suppliers);
			// CF_M_CASTKA must be present, because First throws otherwise.
			decimal currentValue = decimal.Parse(contract.Values.First(v => v.Field.Key == "CF_M_CASTKA").Value);

			CalcCurrentCommission(currentValue, suppliers, ramcoveSmlouvy, s => s.Vklad);

			var initialDeposityAsDateStr = contract.Values.FirstOrDefault(v => v.Field.Key == "CF_M_DAY")?.Value;
			// A missing or empty CF_M_DAY uses today as the deposit date.
			var initialDeposityAsDate = string.IsNullOrEmpty(initialDeposityAsDateStr) ? DateTime.Today : DateTime.Parse(initialDeposityAsDateStr);
			UpdateCommissions(contractId, "INITIAL_DEPOSIT", ramcoveSmlouvy, currentValue, initialDeposityAsDate);
			
			return true;
		}
		
		/// <summary>
		/// Each supplier gets its own percentage minus the cumulative percentage already paid,
		/// capped at maxPercentPaid. With a base of 10000, a ziskatel at 3% and a manager at 5%,
		/// the results are 300 and 200. All rows are reset first so none keeps a value from an
		/// earlier call, and suppliers without a row are skipped.
		/// </summary>
		public void CalcCurrentCommission(decimal baseAmount, IEnumerable<Guid> suppliers, List<RamcovaSmlouva> ramcoveSmlouvy, Func<RamcovaSmlouva, decimal> percentage, decimal maxPercentPaid = 100M)
		{
			var currentPercent = 0M;

			//odstranit všechny aktuální předešlé provize
			ramcoveSmlouvy.ForEach(s => s.CurrentCommission = 0);

			foreach (var id in suppliers)
			{
				var supp = ramcoveSmlouvy.FirstOrDefault(s => s.OZ_Id == id);

				if (supp == null)
				{
					Log.Warning($"Can't find Ramcova smlouva for OZ = '{id}', commission skipped");
					continue;
				}

				var perc = Math.Min(maxPercentPaid, percentage(supp) - currentPercent);

				Log.Information($"Calculating commission {perc:g0} percent of {baseAmount:g0} for {SerializeArgument(supp)}");
				// A negative difference means an earlier supplier already got more; this supplier
				// is skipped and the cumulative percentage stays unchanged.
				if (perc < 0)
				{
					Log.Warning($"Percentage {percentage(supp):g0} too low, already paid {currentPercent:g0}, check Percentage in Ramcova Smlouva for OZ = '{id} (it is too low)', commission skipped.");
					continue;
				}
				// Exceeding the cap here only produces a warning.
				if (currentPercent + perc > maxPercentPaid)
				{
					Log.Warning($"Cannot pay more then {maxPercentPaid:g0}, already paid {currentPercent:g0}, check Percentage in Ramcova Smlouva for OZ = '{id} (it is too high)', commission skipped.");
				}
				supp.CurrentCommission = baseAmount * perc / 100M;
				Log.Information($"Current Commission {supp.CurrentCommission:g0} = baseAmount {baseAmount:g0} * currentPercent {perc:g0} / 100 ");
				currentPercent += perc;
			}
		}

		public List<RamcovaSmlouva> GetActiveRamcoveSmlouvy(IEnumerable<Guid> suppliers)
		{
			// Only EXT_SMLOUVA contracts in state SMLOUVA_OZ_AKTIVNI for the given suppliers are
			// used. A missing percentage field parses as 0, and present values are parsed with
			// decimal.Parse in the current culture.
			return Dao.GetActive<ContractDomain>()
				.Where(c => c.Type.Key == "EXT_SMLOUVA" && c.State.Key == "SMLOUVA_OZ_AKTIVNI" && suppliers.Contains(c.SupplierId))
				.Select(c => new RamcovaSmlouva()
				{
					RamcovaSmlouvaOZ_Id = c.Id,
					OZ_Id = c.SupplierId,
					OZ_Name = c.Person.PrintName,
					PerformanceFee = decimal.Parse(c.Values.Where(v => v.Field.Key == "CF_EX_ZPF").Select(v => v.Value).FirstOrDefault() ?? "0"),
					Vyroci = decimal.Parse(c.Values.Where(v => v.Field.Key == "CF_EX_ZVYROCI").Select(v => v.Value).FirstOrDefault() ?? "0"),
					Vklad = decimal.Parse(c.Values.Where(v => v.Field.Key == "CF_EX_ZVKLADU").Select(v => v.Value).FirstOrDefault() ?? "0")
				}).ToList();
		}
	}
}
