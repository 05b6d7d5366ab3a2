/*
 * Tests for the contract service cover six areas: contract value and last statement date from
 * sub-contracts, a commission split up a manager chain, booking only what is still owed, two date
 * validators, QR payment text for withdrawals, and a two-step action that asks for and stores an
 * electronic number. An in-memory DAO over a fixed row array stands in for persistence; it filters
 * active rows and records saves, and the contract service is a recording fake. Sub-contracts
 * default to the active state, so giving another state takes one out of the value.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.StateMachine;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.StateMachine;
using Dalnetix.SYTEVIA.Service;
using Dalnetix.SYTEVIA.Service.Contract.Dto;
using Dalnetix.SYTEVIA.Service.Validation;
using Dalnetix.Tests.Fakes;
using Welvolor.StateMachine;
using SubType = Dalnetix.SYTEVIA.Service.Contract.Dto.SYTEVIASubContractDto.ContractType;

namespace Dalnetix.Tests.Sytevia;

public class SyteviaServiceTests
{
    private static DramerexTypeDto State(string key) => new() { Key = key };

    /// <summary>
    /// Builds a sub-contract dated on the given day of one month, in the active state unless
    /// another key is given.
    /// </summary>
    private static SYTEVIASubContractDto Sub(SubType type, int day, decimal value, string state = "SMLOUVA_AKTIVNI") =>
        new() { Type = type, Date = new DateTime(2024, 5, day), Value = value, State = State(state) };

    /// <summary>Answers GetQuery and GetActive from in-memory rows; saves are recorded.</summary>
    private class ListDao(object[] rows) : IHibernateDaoSupportImpl
    {
        public List<object> Saved { get; } = [];
        /// <summary>
        /// GetActive keeps only rows whose own Flag is Active, so rows built without that flag are
        /// not seen.
        /// </summary>
        public IQueryable<T> GetActive<T>() where T : BaseObject => GetQuery<T>().Where(x => x.Flag == ObjectState.Active);
        public TResult GetActive<TObject, TResult>(Func<IQueryable<TObject>, TResult> query) where TObject : BaseObject => query(GetActive<TObject>());
        public IQueryable<T> GetQuery<T>() where T : BaseObject => rows.OfType<T>().AsQueryable();
        /// <summary>
        /// Raw SQL, delete and session access throw NotSupportedException, so any test path that
        /// reaches them fails.
        /// </summary>
        public object CreateSQLQuery(string queryString) => throw new NotSupportedException();
        public T Save<T>(T entity) where T : BaseObject { Saved.Add(entity); return entity; }
        public void Delete<T>(T entity) where T : BaseObject => throw new NotSupportedException();
        public NHibernate.ISession GetSession() => throw new NotSupportedException();
    }

    [Fact]
    public void Contract_value_is_the_last_state_plus_later_deposits_minus_later_withdrawals()
    {
        // With no date given, the latest statement is 1000 on day 10. A 200 deposit on day 12 and
        // a 50 withdrawal on day 15 follow, giving 1150. The day-5 deposit comes before the
        // statement, the KONCEPT deposit is left out, and InitialValue is not used once a
        // statement exists.
        var contract = new SYTEVIAContractDto
        {
            ContractType = ContractType.Basic,
            State = State("SMLOUVA_AKTIVNI"),
            Date = new DateTime(2024, 5, 1),
            InitialValue = 500,
            Contracts =
            [
                Sub(SubType.Add, 5, 300),
                Sub(SubType.State, 10, 1000),
                Sub(SubType.Add, 12, 200),
                Sub(SubType.Withdraw, 15, 50),
                Sub(SubType.Add, 16, 999, state: "KONCEPT")
            ]
        };
        var service = new SYTEVIAContractService();

        Assert.Equal(1150m, service.GetContractValue(contract));
        // On day 12 the withdrawal has not happened yet, so the value is 1000 + 200 = 1200. Before
        // the contract date the value is 0.
        Assert.Equal(1200m, service.GetContractValue(contract, new DateTime(2024, 5, 12)));
        Assert.Equal(0m, service.GetContractValue(contract, new DateTime(2024, 4, 30)));

        // A contract outside the active state is worth 0.
        contract.State = State("KONCEPT");
        Assert.Equal(0m, service.GetContractValue(contract));
    }

    [Fact]
    public void Last_state_date_is_the_newest_statement_day()
    {
        // The add on day 25 is later but is not a statement, so day 20, the newest statement, is
        // returned.
        var contract = new SYTEVIAContractDto { Date = new DateTime(2024, 5, 1), Contracts = [Sub(SubType.State, 10, 1000), Sub(SubType.State, 20, 1100), Sub(SubType.Add, 25, 300)] };

        Assert.Equal(new DateTime(2024, 5, 20), new SYTEVIAContractService().GetLastStateDate(contract));
    }

    [Fact]
    public void Commission_gives_each_manager_only_the_percentage_above_those_below()
    {
        var agent = Guid.NewGuid();
        var manager = Guid.NewGuid();
        var unknown = Guid.NewGuid();
        var top = Guid.NewGuid();
        List<RamcovaSmlouva> agreements =
        [
            new() { OZ_Id = agent, Vklad = 3 },
            new() { OZ_Id = manager, Vklad = 5 },
            new() { OZ_Id = top, Vklad = 4, CurrentCommission = 77 }
        ];

        // The chain runs from the agent upward. The agent gets 3% of 1000 = 30. The unknown id has
        // no agreement and is skipped. The manager gets 5% minus the 3% below it, which is 2% =
        // 20. The top has 4%, not above the 5% already given, so it gets 0 and its old 77 is
        // overwritten.
        new SYTEVIAContractService().CalcCurrentCommission(1000m, [agent, unknown, manager, top], agreements, s => s.Vklad);

        Assert.Equal([30m, 20m, 0m], agreements.Select(a => a.CurrentCommission));
    }

    [Fact]
    public void Commission_books_only_what_is_still_owed_beside_the_suppliers_closed_and_open_contracts()
    {
        var supplier = Guid.NewGuid();
        var source = new ContractDomain { Id = Guid.NewGuid() };
        var type = new DramerexType { Key = "PROV" };
        var date = new DateTime(2024, 5, 31);
        ContractDomain Profiting(string state) => new() { Id = Guid.NewGuid(), SupplierId = supplier, State = new DramerexType { Key = state }, Type = new DramerexType { Key = "EXT_COMMISSION" } };
        ContractCommission Booked(ContractDomain on, decimal amount) => new() { SystemCalculated = true, SourceContract = source, CommissionType = type, Date = date, ProfitingContract = on, Amount = amount };
        var open = Profiting("OTEVRENA");
        var saved = new List<ContractCommissionDto>();
        // Registers the commission-type lookup so the PROV key resolves.
        TestLocator.Register(new ContractCommissionTypes { Cache = new DictCache(), DataAdapter = new ListAdapter<DramerexTypeDto>(new DramerexTypeDto { Id = Guid.NewGuid(), Key = "PROV" }) });
        var service = new SYTEVIAContractService
        {
            Dao = new ListDao([open, Booked(Profiting("UZAVRENA"), 600), Booked(open, 300)]),
            ContractService = Fake.Of<IContractService>(("SaveContractCommission", a => { saved.Add((ContractCommissionDto)a[0]); return null; }))
        };

        // The supplier is owed 1000 in total, so the single new booking is 1000 − 600 − 300 = 100.
        service.UpdateCommissions(source.Id, "PROV", [new RamcovaSmlouva { OZ_Id = supplier, CurrentCommission = 1000 }], 10000, date);

        Assert.Equal(100m, Assert.Single(saved).Amount);
    }

    private class PeriodValidator : MinimalPeriodValidator
    {
        /// <summary>
        /// Sets the DAO and the minimum day count that the validator reads.
        /// </summary>
        public PeriodValidator(IHibernateDaoSupportImpl dao, int days) { Dao = dao; DaysFromSignature = days; }
    }

    [Fact]
    public void Minimal_period_is_counted_from_the_parent_contract_day()
    {
        var parent = new ContractDomain { Id = Guid.NewGuid() };
        var child = new ContractDomain { Id = Guid.NewGuid(), ParentContract = parent };
        // The day value sits on the parent, not the child, so the validator must follow
        // ParentContract to find it.
        var day = new CoValue { Contract = parent, Field = new CoField { Key = "CF_M_DAY" }, Value = "2024-03-01" };
        var validator = new PeriodValidator(new ListDao([parent, child, day]), 30);

        // The parent day plus 30 days is the earliest accepted date. Day 31 of the month passes,
        // day 30 fails, and text that is not a date fails.
        Assert.True(validator.Validate(child.Id, "2024-03-31"));
        Assert.False(validator.Validate(child.Id, "2024-03-30"));
        Assert.False(validator.Validate(child.Id, "no date"));
    }

    [Fact]
    public void Date_not_older_than_week_accepts_today_up_to_the_given_days_ahead()
    {
        // Dates from today up to today plus DaysFromToday are accepted, ends included; yesterday
        // and day 8 are refused.
        var validator = new NotOlderThanWeekValidator { DaysFromToday = 7 };

        Assert.True(validator.Validate(Guid.Empty, DateTime.Today.ToString("yyyy-MM-dd")));
        Assert.True(validator.Validate(Guid.Empty, DateTime.Today.AddDays(7).ToString("yyyy-MM-dd")));
        Assert.False(validator.Validate(Guid.Empty, DateTime.Today.AddDays(8).ToString("yyyy-MM-dd")));
        Assert.False(validator.Validate(Guid.Empty, DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd")));
    }

    private static CoValue Value(string key, string value) => new() { Field = new CoField { Key = key }, Value = value };

    [Fact]
    public void Withdrawal_qr_payment_goes_to_the_clients_account_as_iban()
    {
        // Account prefix 19, number 2000145399 and bank code 0800 are expected to become the IBAN
        // in the QR text. The message joins CF_M_CSP, a fixed label and the person's printed name,
        // and X-VS repeats CF_M_CSP.
        var contract = new ContractDomain
        {
            Type = new DramerexType { Key = "BASIC_VYBER" },
            Person = new Person { PrintName = "Jan Novak" },
            Values = [Value("CF_M_CBU", "19-2000145399"), Value("CF_M_KB", "0800"), Value("CF_M_CASTKA", "1500"), Value("CF_M_CSP", "P-7")]
        };

        var qr = new SyteviaQrPaymentBuilder().BuildDictionaryForReplacement(contract).Single();

        Assert.Equal("[QR_PAYMENT]", qr.Key);
        Assert.Equal("SPD*1.0*ACC:CZ6508000000192000145399*AM:1500*CC:CZK*MSG:P-7, Vyber, Jan Novak, ObraLix*X-VS:P-7", qr.Value);
    }

    [Fact]
    public void Withdrawal_without_account_or_amount_gives_no_qr_payment()
    {
        // A missing account, an IBAN without an amount, and an account number containing a letter
        // each give an empty dictionary rather than an error.
        var noAccount = new ContractDomain { Type = new DramerexType { Key = "BASIC_VYBER" }, Values = [Value("CF_M_CASTKA", "1500")] };
        var noAmount = new ContractDomain { Type = new DramerexType { Key = "BASIC_VYBER" }, Values = [Value("CF_M_IBAN", "CZ65 0800")] };
        var badAccount = new ContractDomain { Type = new DramerexType { Key = "BASIC_VYBER" }, Values = [Value("CF_M_CBU", "12a"), Value("CF_M_KB", "0800"), Value("CF_M_CASTKA", "1")] };

        Assert.Empty(new SyteviaQrPaymentBuilder().BuildDictionaryForReplacement(noAccount));
        Assert.Empty(new SyteviaQrPaymentBuilder().BuildDictionaryForReplacement(noAmount));
        Assert.Empty(new SyteviaQrPaymentBuilder().BuildDictionaryForReplacement(badAccount));
    }

    [Fact]
    public async Task Electronic_number_is_asked_for_and_then_stored_as_the_paper_number()
    {
        var contract = new ContractDomain { Id = Guid.NewGuid() };
        var field = new CoField { Key = "CF_M_CSP" };
        var dao = new ListDao([contract, field]);
        var action = new FillElectronicNumberAction { Dao = dao };
        var dto = new ContractDto { Id = contract.Id, Type = new DramerexTypeDto { Id = Guid.NewGuid() }, Values = [] };
        var process = new ContractProcess { Contract = dto };

        // The first run has no user inputs, so it returns a request keyed AddElectronicNumber and
        // sets SkipNextAction.
        var ask = await action.ExecuteAsync(process);

        Assert.Equal("AddElectronicNumber", Assert.IsType<UserInputActionResult>(ask).UserInput.Key);
        Assert.True(process.SkipNextAction);

        // The answer is supplied through reflection the way a user would enter it, with
        // surrounding spaces that must be trimmed.
        typeof(ContractProcess).GetProperty(nameof(ContractProcess.UserInputs))!
            .SetValue(process, new List<UserInput> { new("AddElectronicNumber", null, " E-123 ", Guid.Empty, null, null, default, default, null) });
        process.SkipNextAction = false;
        var done = await action.ExecuteAsync(process);

        Assert.Equal(ResultState.OK, done.State);
        // The second run saves one CoValue with the trimmed text, linked to the loaded contract
        // and the CF_M_CSP field.
        var stored = Assert.IsType<CoValue>(Assert.Single(dao.Saved));
        Assert.Equal(("E-123", contract, field), (stored.Value, stored.Contract, stored.Field));
    }
}
