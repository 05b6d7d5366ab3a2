/*
 * Computes the netto amount and the SYTEVIA brutto or bonus value for a contract state and stores
 * each figure as a contract field value through the proc_T3111_COVALUE_save stored procedure. It
 * also runs the calculated-field action and returns per-agent lists of clients, contracts,
 * commission contracts and OZ persons. ProcessNettoForBasic and ProcessNettoForTrading derive
 * their numbers from a SyteviaNettoDto, and both write through ChangeCoValue, as
 * Action_SYTEVIA_CALC_execute does. Lists for the current user are kept in the per-user cache
 * under fixed keys, and the Refresh methods remove those keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welvolor.StateMachine;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Domain;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.Dto.Helper;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.EnumerationTables;
using Dalnetix.SYTEVIA.Service.Contract;
using Dalnetix.SYTEVIA.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Newtonsoft.Json;
using Serilog;
using Dalnetix.Common.Business;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Serilog.Events;
using Spring.Transaction.Interceptor;

namespace Dalnetix.SYTEVIA.Service
{
	public partial class SYTEVIAContractService : IJOIContractService
	{
		/// <summary>
		/// Field id passed to ChangeCoValue for the bonus value in the basic calculation and for
		/// the brutto remainder in the trading calculation.
		/// </summary>
		private Guid BruttoZiskSyteviaFieldId
		{
			get
			{
				if (_bruttoZiskSyteviaFieldId == Guid.Empty)
				{
					// The id is looked up once and cached. If no active CF_SYTEVIA_BRUTTO field
					// exists, First throws. An empty Guid counts as not yet loaded.
					_bruttoZiskSyteviaFieldId = Dao.GetQuery<Dalnetix.Contract.Dao.Contract.Domain.CoField>().AddActiveFlag().Where(f => f.Key == "CF_SYTEVIA_BRUTTO").First().Id;
				}

				return _bruttoZiskSyteviaFieldId;
			}
		}

		/// <summary>
		/// Caps netto at the floor of 1.3 times the contract value at the last anniversary, and at
		/// the current brutto; when brutto goes above that cap, the part above the higher of the
		/// previous brutto and netto is written as the bonus.
		/// </summary>
		private void ProcessNettoForBasic(SyteviaNettoDto dto)
		{
			var basicSmlouva = GetContract(dto.ParentId, false);

			// najdi vyroci vkladu
			DateTime lastVyroci = basicSmlouva.Date;
			// Moves forward whole years while the next anniversary is strictly before StavDatum.
			// If StavDatum is three years and two months after the contract date, this stops at
			// the third anniversary. If StavDatum falls exactly on an anniversary, the one before
			// it is kept.
			while (lastVyroci.AddYears(1) < dto.StavDatum)
			{
				lastVyroci = lastVyroci.AddYears(1);
			}

			// spocita vyse bonusu jako investice * 1.3
			var investice = GetContractValue(basicSmlouva, lastVyroci.AddDays(2));
			// Example: an investment of 10000 gives maxNetto 13000; 10001 gives 13001.3, floored
			// to 13001.
			var maxNetto = Math.Floor(investice * 1.3m);

			// nasledne zjisti castku jako minimum z vyse bonusu a brutto zisku aktualniho stavu
			var netto = Math.Floor(Math.Min(maxNetto, dto.AktualniBruttoStav));

			Log.Information($" lastVyroci {lastVyroci:dd-MM-yyyy} dto.stavDatum {dto.StavDatum:dd-MM-yyyy}");
			Log.Information($" maxNetto {maxNetto:g0} = dto.VyseInvestice {investice:g0} * BasicMaxProfit {1.3m:g2}");
			Log.Information($" netto {netto:g0} = Math.Floor(Math.Min(maxNetto {maxNetto:g0}, dto.AktualniBruttoStav {dto.AktualniBruttoStav:g0}));");

			ChangeCoValue(dto.NettoCastkaValueId, NettoCastkaFieldId, dto.SmlouvaStavId, dto.ContractTypeId, $"{netto:g0}");
			// pote je jeste treba vypalit bonusy:

			// zjisti aktualni brutto zisk - pokud je vyse bonusu nizsi nez brutto zisk, ktery byl uz jednou vypalen, tak se jeho cast neprevede. Pokud je brutto zisk vyssi, tak se nastavi nove a zbytek se prevede
			decimal bonusAmount = 0;
			// Netto can equal maxNetto only when current brutto is at least maxNetto, so this
			// branch runs only when brutto is strictly above the cap. In every other case a bonus
			// of 0 is still written below.
			if (maxNetto <= netto && maxNetto < dto.AktualniBruttoStav)
			{
				// vem Brutto z posledniho stavu
				var prevStateContractId = basicSmlouva.Contracts.OrderByDescending(c => c.Date)
					.Where(c => c.Type == SYTEVIASubContractDto.ContractType.State && c.Date > lastVyroci && c.Date < dto.StavDatum && SyteviaConstants.GetRequiredStateKeys(c.Type).AsSpan().Contains(c.State.Key))
					.Select(c => c.Id)
					.FirstOrDefault();

				decimal bruttoLastState;
				// The previous state is the newest State sub-contract dated strictly between the
				// anniversary and StavDatum whose state key is one of the required keys.
				if (prevStateContractId != Guid.Empty)
				{
					// přečti z něj Brutto z posledního stavu
					var val = Dao.GetActive<Dalnetix.Contract.Dao.Contract.Domain.CoValue>().Where(v => v.Contract.Id == prevStateContractId && v.Field.Key == "CF_M_BRUTTO")
						.Select(v => v.Value)
						.FirstOrDefault() ?? basicSmlouva.InitialValue.ToString();
					// If that state has no active CF_M_BRUTTO value, the contract's InitialValue
					// is parsed instead.
					bruttoLastState = decimal.Parse(val);
				}
				else
				{
					// With no state since the anniversary, the baseline is the initial value in
					// the first contract year, and otherwise the contract value two days after the
					// anniversary.
					bruttoLastState = lastVyroci == basicSmlouva.Date
						? basicSmlouva.InitialValue
						: GetContractValue(basicSmlouva, lastVyroci.AddDays(2));
				}

				Log.Information($"Id předchozí stavové smlouvy: '{prevStateContractId}', předchozí brutto {bruttoLastState:g0}");
				// Example: brutto 15000, netto 13000 and previous brutto 14000 give a bonus of
				// 1000. If the previous brutto were 12000, netto would be the larger value and the
				// bonus would be 2000.
				bonusAmount = dto.AktualniBruttoStav - Math.Max(bruttoLastState, netto);
			}

			ChangeCoValue(dto.BruttoZiskSyteviaValueId, BruttoZiskSyteviaFieldId, dto.SmlouvaStavId, dto.ContractTypeId, $"{bonusAmount:g0}");
		}

		/// <summary>
		/// Own funds are the previous net amount plus movements. The commission percentage is taken
		/// only from the profit above own funds, and the brutto value stores what is left after
		/// netto.
		/// </summary>
		private void ProcessNettoForTrading(SyteviaNettoDto dto)
		{
			decimal vlastniProstredky = dto.PredchoziCistaCastka + dto.Pohyby;
			decimal bruttoZisk = dto.AktualniBruttoStav - vlastniProstredky;

			Log.Information($" vlastniProstredky {vlastniProstredky:g0} = PredchoziCistaCastka {dto.PredchoziCistaCastka:g0} + Pohyby {dto.Pohyby:g0}");
			Log.Information($" bruttoZisk {bruttoZisk:g0} = dto.AktualniBruttoStav {dto.AktualniBruttoStav:g0} - vlastniProstredky {vlastniProstredky:g0}");

			// A profit of exactly zero is still calculated. A negative profit saves an explanatory
			// note on the state contract before the exception is thrown, so neither value is
			// written.
			if (bruttoZisk < 0)
			{
				var note = "Netto Částku nelze spočítat protože Brutto Zisk je menší než 0 (tzn. Aktualni Brutto stav je menší než předchozí Netto částka se započítáním pohybů od posledního stavu)." + Environment.NewLine +
				           $"Brutto Zisk ({bruttoZisk:N0}) = Aktualni Brutto ({dto.AktualniBruttoStav:N0}) - Predchozi Cista Castka ({dto.PredchoziCistaCastka:N0}) - Pohyby ({dto.Pohyby:N0})" + Environment.NewLine
				           + "Zkontrolujte prosím částky, stavy a datumy na tomto a předchozím stavu, výběrech a navýšeních.";
				Log.Error(note);
				SaveNoteToContract(dto.SmlouvaStavId, "Netto Calc", note);
				throw new ApplicationException(note);
			}

			// result is rounded down
			// value : 17.23 => result:  17
			// value : -17.23 => result: -18
			decimal netto = vlastniProstredky + bruttoZisk * (100 - dto.VyseProvize) / 100;
			netto = Math.Floor(netto);

			Log.Information($" netto {netto:g0} = vlastniProstredky {vlastniProstredky:g0} + bruttoZisk {bruttoZisk:g0} * (100 - dto.VyseProvize {dto.VyseProvize:g0}) / 100");

			ChangeCoValue(dto.NettoCastkaValueId, NettoCastkaFieldId, dto.SmlouvaStavId, dto.ContractTypeId, $"{netto:g0}");
			// Continuing the example, 14000 - 13600 = 400 is stored as the brutto value.
			ChangeCoValue(dto.BruttoZiskSyteviaValueId, BruttoZiskSyteviaFieldId, dto.SmlouvaStavId, dto.ContractTypeId, $"{dto.AktualniBruttoStav - netto:g0}");
		}

		/// <summary>
		/// An empty coValueId is turned into NULL inside the SQL batch before the procedure runs,
		/// and a null label is sent as an empty string.
		/// </summary>
		private void ChangeCoValue(Guid coValueId, Guid coFieldId, Guid contractId, Guid contractTypeId, string value, string label = "")
		{
			var param = new Dictionary<string, object>()
			{
				{"contractId", contractId},
				{"typeId", contractTypeId},
				{"coValueId", coValueId},
				{"coFieldId", coFieldId},
				{"value", value},
				{"label", label??string.Empty},
				{"changeUser", ChangeUser},
			};
			SqlRunner.ExecuteScalar(
				@"DECLARE @ID_3111 UNIQUEIDENTIFIER = :coValueId;
If @ID_3111 = '00000000-0000-0000-0000-000000000000' Set @ID_3111 = NULL;
Exec proc_T3111_COVALUE_save
    @ID_3111 = @ID_3111
    , @ID_3100_CONTRACT = :contractId
    , @ID_3108_COFIELD = :coFieldId
    , @ID_0023_COTYPE = :typeId
    , @VALUE_3111 = :value
    , @LABEL_3111 = :label
    , @CHANGEUSER_0001 = :changeUser", param);
			// The whole parameter set is logged as JSON after the procedure call returns.
			Log.Information($"Saved CoValue {SerializeArgument(param)}");
		}

		/// <summary>
		/// A calculated field with no matching entry in fields is logged and skipped, and the other
		/// fields are still saved. The state change happens only when no id is passed.
		/// </summary>
		[Transaction]
		public bool Action_SYTEVIA_CALC_execute(ContractDto todo, 
			System.Collections.Generic.List<ContractFieldDto> fields, 
			DramerexTypeDto newState,
			List<KeyValuePair<string, string>> SYTEVIA_CALC_fiels_copied_from_parent,
			Guid? id = null)
		{
			var coValues = new List<ContractValueDto>();
			var success = true;
			try
			{
				Log.Information($"-------PROCESSING contractId = '{todo.Id}' supplier = '{todo.Person.PrintName}'  type = '{todo.Type.Name}' contrnum = '{todo.Number}'");

				var calculatedFields = GetCalculatedFields(todo.Id, todo.Type.Key, coValues, SYTEVIA_CALC_fiels_copied_from_parent);

				foreach (var calcField in calculatedFields)
				{
					var field = fields.FirstOrDefault(a => a.Key == calcField.Field.Key);
					if (field != null)
					{
						Log.Information($"CoField '{field.DisplayName}' [{field.Key}] = '{calcField.Value}'");
						ChangeCoValue(calcField.Id, field.Id, todo.Id, todo.Type.Id, calcField.Value, calcField.Label);
					}
					else
					{
						Log.Error($"Failed to find contract field '{calcField.Field.Key}', failed to update with ith value '{calcField.Value}' for contract '{todo.Id}'");
					}
				}

				if (!id.HasValue)
				{
					ChangeContractState(newState, todo.Id);
				}
			}
			catch (Exception e)
			{
				// Without an id the error is only logged and the method returns false, so the
				// caller has to check the result.
				Log.Error(e, $"Error for contract id: '{todo.Id}'");
				success = false;
				if (id.HasValue)
				{
					// Exception v nahledu - nechte spadnout at se to rovnou vidi na obrazovce
					throw;
				}
			}

			return success;
		}

		/// <summary>
		/// Used for log text only. A serialization error is returned as its message instead of
		/// being thrown, so logging cannot break the operation being logged.
		/// </summary>
		private string SerializeArgument(object argument)
		{
			if (argument == null)
			{
				return "NULL";
			}

			try
			{
				return JsonConvert.SerializeObject(argument, Formatting.None, JsonSettings);
			}
			catch (Exception ex)
			{
				return ex.Message ?? "";
			}
		}

		public List<ContractNoteDto> ListNotesForContract(Guid contractId)
		{
			return ContractNoteDao.FindByContract(contractId).Select(n => n.CreateDto()).ToList();
		}

		/// <summary>
		/// The contract and owner are set as new objects carrying only their ids. The note type is
		/// the GENERALNOTE entry of the NOTE group, or null if that entry is not found.
		/// </summary>
		private void SaveNoteToContract(Guid contractId, string caption, string note)
		{
			var contractNote = new ContractNote()
			{
				NoteType = DramerexTypeDao.FindByGroupKey("NOTE").FirstOrDefault(x=>x.Key=="GENERALNOTE"),
				Caption = caption,
				TextPlain = note,
				TextRtf = null,
				Changeuser = ChangeUser,
				IsEditable = true,
				Contract = new Dalnetix.Contract.Dao.Contract.Domain.ContractDomain()
				{
					Id = contractId
				},
				Owner = new Dalnetix.Common.Domain.User()
				{
					Id = SecurityService.CurrentUser.Id,
					Name = SecurityService.CurrentUser.Name
				}
			};

			ContractNoteDao.Save(contractNote);
		}

		/// <summary>
		/// With no commission contracts this returns an empty list without calling ContractService.
		/// </summary>
		public List<ContractCommissionSummaryDto> GetCommisionSummariesForAgent(Guid? agentId = null)
		{
			var contractsWithCommissions = ListCommisionsContracts(agentId);
			if (contractsWithCommissions == null || !contractsWithCommissions.Any())
			{
				return new List<ContractCommissionSummaryDto>();
			}

			return ContractService.ListContractCommissionSummaries(contractsWithCommissions).ToList();
		}

		public IDictionary<ContractDto, IEnumerable<ContractCommissionDto>> GetCommisionsForAgent(Guid? agentId = null)
		{
			var contractsWithCommissions = ListCommisionsContracts(agentId);
			if (contractsWithCommissions == null || !contractsWithCommissions.Any())
			{
				return new Dictionary<ContractDto, IEnumerable<ContractCommissionDto>>();
			}

			// Makes one ListContractCommissionsForContract call for each commission contract.
			return contractsWithCommissions.ToDictionary(c => c, c => ContractService.ListContractCommissionsForContract(c.Id, null));
		}

		/// <summary>
		/// A null agent means the current user's person. Only EXT_COMMISSION contracts not in the
		/// VYRAZENO state are returned.
		/// </summary>
		private List<ContractDto> ListCommisionsContracts(Guid? agentId)
		{
			if (agentId == null)
			{
				agentId = SecurityService.CurrentUser.PersonId;
			}

			var contracts = ContractService.Search(agentId.Value, null, false, "EXT_COMMISSION")
				.Where(c => c.State.Key != "VYRAZENO").ToList();

			return contracts;
		}

		/// <summary>
		/// Returns the labels of CF_M_OO values for the person, with duplicates and empty labels
		/// removed.
		/// </summary>
		public List<string> GetObmysleneOsoby(Guid personId)
		{
			return CoValueDao.GetValuesForField(null, personId, "CF_M_OO")
				.Select(cv => cv.Label).Distinct().Where(c => !string.IsNullOrEmpty(c)).ToList();
		}

		/// <summary>
		/// Removing both keys makes the next GetClientsForAgent call for the current user reload
		/// from the database, whichever ownClientOnly flag it uses.
		/// </summary>
		public void RefreshClientsForAgent()
		{
			UserCacheService.Remove("ClientsForAgent");
			UserCacheService.Remove("OwnClientsOnlyForAgent");
		}

		public void RefreshContractsForAgent()
		{
			UserCacheService.Remove("ContractsForAgent");
		}

		/// <summary>
		/// ownClientOnly chooses both the query (ListOwnPersonsForAgent or ListPersonsForAgent) and
		/// the cache key, so the two lists are cached separately.
		/// </summary>
		public List<SyteviaPersonDto> GetClientsForAgent(Guid? agentId = null, bool ownClientOnly = false)
		{
			// The cache keys do not include agentId, so only the current user's own list is
			// cached. It expires after 15 minutes or when the Refresh methods remove it.
			var useCache = agentId == null || agentId == SecurityService.CurrentUser.PersonId;
			var personsForAgent = !useCache ? null : ownClientOnly ?
				UserCacheService.Get<List<SyteviaPersonDto>>("OwnClientsOnlyForAgent")
				: UserCacheService.Get<List<SyteviaPersonDto>>("ClientsForAgent");
			if (personsForAgent == null)
			{
				if (agentId == null)
				{
					agentId = SecurityService.CurrentUser.PersonId;
				}

				personsForAgent = (ownClientOnly ? ListOwnPersonsForAgent(agentId.Value) : ListPersonsForAgent(agentId.Value)).ToList();
				if (useCache && ownClientOnly)
				{
					UserCacheService.Add(personsForAgent, "OwnClientsOnlyForAgent", DateTime.Now.AddMinutes(15));
				}
				else if (useCache)
				{
					UserCacheService.Add(personsForAgent, "ClientsForAgent", DateTime.Now.AddMinutes(15));
				}
			}

			return personsForAgent;
		}

		/// <summary>
		/// Same caching pattern as GetClientsForAgent, under the ContractsForAgent key with 15
		/// minutes expiry.
		/// </summary>
		public List<SyteviaAgentContractDto> GetContractsForAgent(Guid? agentId = null)
		{
			var useCache = agentId == null || agentId == SecurityService.CurrentUser.PersonId;
			var uzivateleProforma = useCache ? UserCacheService.Get<List<SyteviaAgentContractDto>>("ContractsForAgent") : null;

			if (uzivateleProforma == null)
			{
				if (agentId == null)
				{
					agentId = SecurityService.CurrentUser.PersonId;
				}
				
				uzivateleProforma = ListContractsForAgent(agentId.Value).ToList();
				if (useCache)
				{
					UserCacheService.Add(uzivateleProforma, "ContractsForAgent", DateTime.Now.AddMinutes(15));
				}
			}

			return uzivateleProforma;
		}

		public List<PersonSimpleDto> GetOZForPerson(Guid? personId = null)
		{
			// The cache key does not include personId either, so only the current user's list is
			// cached. This list expires after 5 minutes.
			var useCache = personId == null || personId == SecurityService.CurrentUser.PersonId;
			var ozForPerson = useCache ? UserCacheService.Get<List<PersonSimpleDto>>("OZForPerson") : null;

			if (ozForPerson == null)
			{
				if (personId == null)
				{
					personId = SecurityService.CurrentUser.PersonId;
				}

				ozForPerson = ListOZForPerson(personId.Value).ToList();
				if (useCache)
				{
					UserCacheService.Add(ozForPerson, "OZForPerson", DateTime.Now.AddMinutes(5));
				}
			}

			return ozForPerson;
		}

		/// <summary>
		/// Finds persons who have a contract not in the SMLOUVA_UKONCENA or VYRAZENO state whose
		/// CF_EX_OZ value equals the agent id as text. Each row pairs the person with the OZ person
		/// from that value. A person can appear more than once if their contracts name different OZ
		/// values.
		/// </summary>
		private List<SyteviaPersonDto> ListOwnPersonsForAgent(Guid agentId)
		{
			IList<object[]> results = ((NHibernate.ISQLQuery)Dao.CreateSQLQuery(@"
select {p.*}, {oz.*} from (
select distinct p.ID_0010,
 cast(cv.VALUE_3111 as uniqueidentifier) OZ
 from vw_T3100_CONTRACT c
	join vw_T0023_BEITYPE cps on cps.ID_0023 = c.ID_0023_COSTATETYPE
		and cps.KEY_0023 not in ('SMLOUVA_UKONCENA', 'VYRAZENO')
join vw_T3111_COVALUE cv on cv.ID_3100_CONTRACT = c.ID_3100
join vw_T3108_COFIELD cf on cf.ID_3108 = cv.ID_3108_COFIELD
                            and cf.KEY_3108 = 'CF_EX_OZ'
join vw_T0010_PERSON p on p.ID_0010 = c.ID_0010_PERSON
where cv.VALUE_3111 in (:agentId)
) d
join T0010_PERSON p on p.ID_0010 = d.ID_0010
--join T0017_WORKPLACE pWork on p.ID_0010 = pWork.ID_0010_PERSON
--join T0011_ADDRESS pAddr on pAddr.ID_0011 = pWork.ID_0011_ADDRESS
join T0010_PERSON oz on oz.ID_0010 = d.OZ
--join T0017_WORKPLACE ozWork on oz.ID_0010 = ozWork.ID_0010_PERSON
--join T0011_ADDRESS ozAddr on ozAddr.ID_0011 = ozWork.ID_0011_ADDRESS"))
				.AddEntity("p", typeof(Dalnetix.Common.Domain.Person))
				.AddEntity("oz", typeof(Dalnetix.Common.Domain.Person))
				.SetParameter("agentId", agentId.ToString())
				.List<object[]>();

			// The address is taken from the person's workplaces, putting the Company address type
			// first. It is null when the person has no workplace.
			return results.Select(p =>
			{
				var dto = (p[0] as Dalnetix.Common.Domain.Person).CreateDto<SyteviaPersonDto>();
				dto.Address = ((p[0] as Dalnetix.Common.Domain.Person)).Workplaces.Select(w => w.Address)
					.OrderBy(x => x.AddressType.Id == AddressTypes.ET.FindByEnum(AddressTypes.AddressTypeEnum.Company).Id ? 0 : 1).FirstOrDefault()?.CreateDto();
				dto.Agent = (p[1] as Dalnetix.Common.Domain.Person).CreateDto();
				return dto;
			}).ToList();
		}
	}
}
