/*
 * Tests expense-diary rules against in-memory fakes. It covers which diaries accept entries, car
 * validity, a per-person expense cap, status mapping, cached entry descriptions, closing and
 * opening periods, and the mirror income that follows a Visa-paid entry. Dates are offsets from
 * Today, so no test depends on a fixed calendar date. Support serves a fixed set of EdEntryTarget
 * rows through GetActive and throws on every other data call, so the cap validator can read only
 * those rows.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using Dalnetix.ExpenseDiary.Dao.Contract.ET;
using Dalnetix.ExpenseDiary.Service;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;
using Dalnetix.ExpenseDiary.Service.Contract.ET;
using Dalnetix.ExpenseDiary.Service.Dto.Helper;
using Dalnetix.ExpenseDiary.Service.ET;
using Dalnetix.ExpenseDiary.Service.Settings;
using Dalnetix.ExpenseDiary.Service.Validation;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Tests.Fakes;
using Dalnetix.TrackingDiary.Dao.Contract;
using Dalnetix.TrackingDiary.Dao.Contract.Domain;
using Dalnetix.Validation.Service.Contract;
using Spring.Objects;
using Spring.Validation;
using Diary = Dalnetix.ExpenseDiary.Dao.Contract.Domain.ExpenseDiary;

namespace Dalnetix.Tests.ExpenseDiaryService;

public class ExpenseDiaryRulesTests
{
    private static readonly DateTime Today = DateTime.Today.ToUtcDate();

    /// <summary>
    /// startDays and closeDays are day offsets from Today, and each reopenDays value becomes a
    /// reopen that lasts until that day.
    /// </summary>
    private static Diary DiaryOf(EdStatusTypes status, int startDays, int closeDays, params int[] reopenDays) => new()
    {
        Status = status,
        Period = new EdPeriod { DateStart = Today.AddDays(startDays), DateClose = Today.AddDays(closeDays) },
        DiaryReopens = reopenDays.Select(d => new DiaryReopen { ReopenedTo = Today.AddDays(d) }).ToList()
    };

    [Fact]
    public void Entries_go_only_into_open_diaries_within_their_period_or_a_reopen()
    {
        // An open diary whose period runs from 5 days ago to 5 days ahead accepts entries today.
        Assert.True(OpenDiaryValidator.IsDiaryValid(DiaryOf(EdStatusTypes.Open, -5, 5)));
        // A Reopened diary is accepted although its period ended 10 days ago.
        Assert.True(OpenDiaryValidator.IsDiaryValid(DiaryOf(EdStatusTypes.Reopened, -40, -10)));
        // An Open diary whose period has ended is rejected.
        Assert.False(OpenDiaryValidator.IsDiaryValid(DiaryOf(EdStatusTypes.Open, -40, -10)));
        // The same ended diary is accepted once a reopen reaches today (offset 0).
        Assert.True(OpenDiaryValidator.IsDiaryValid(DiaryOf(EdStatusTypes.Open, -40, -10, -20, 0)));
        // A period that starts tomorrow does not accept entries yet.
        Assert.False(OpenDiaryValidator.IsDiaryValid(DiaryOf(EdStatusTypes.Open, 1, 30)));
        // A Completed diary rejects entries even inside its period.
        Assert.False(OpenDiaryValidator.IsDiaryValid(DiaryOf(EdStatusTypes.Completed, -5, 5)));
        // A null diary reads as invalid instead of throwing.
        Assert.False(OpenDiaryValidator.IsDiaryValid(null));
    }

    [Fact]
    public void A_car_entry_needs_a_car_of_the_user_valid_on_the_entry_date()
    {
        var user = Guid.NewGuid();
        var car = new Car { Id = Guid.NewGuid() };
        // The assignment runs from 10 days ago through today.
        var assignment = new UserCar { Car = car, ValidFrom = Today.AddDays(-10), ValidTo = Today };
        var validator = new CarValidityValidator
        {
            SecurityService = Fake.Of<ISecurityService>(("get_CurrentUser", _ => new UserDto { Id = user })),
            UserCarDao = Fake.Of<IUserCarDao>(("SearchByUser", a => (Guid)a[0] == user ? new List<UserCar> { assignment } : new List<UserCar>()))
        };
        // Passes null for the errors collection, so only the returned flag is checked.
        bool Valid(Guid carId, int day) => validator.Validate(new EdEntryDto { CarId = carId, Date = Today.AddDays(day) }, (IValidationErrors)null);

        Assert.True(Valid(car.Id, -3));
        // Tomorrow is past the assignment's ValidTo.
        Assert.False(Valid(car.Id, 1));
        // A car not assigned to this user fails even on a valid date.
        Assert.False(Valid(Guid.NewGuid(), -3));
        // Guid.Empty means no car was chosen, so the entry passes whatever its date.
        Assert.True(Valid(Guid.Empty, 100));
    }

    private class Support(params EdEntryTarget[] rows) : IHibernateDaoSupportImpl
    {
        /// <summary>
        /// Cast&lt;T&gt; works only when T is EdEntryTarget, the type of the supplied rows.
        /// </summary>
        public IQueryable<T> GetActive<T>() where T : BaseObject => rows.Cast<T>().AsQueryable();
        public TResult GetActive<TObject, TResult>(Func<IQueryable<TObject>, TResult> query) where TObject : BaseObject => throw new NotSupportedException();
        public IQueryable<T> GetQuery<T>() where T : BaseObject => throw new NotSupportedException();
        public object CreateSQLQuery(string queryString) => throw new NotSupportedException();
        public T Save<T>(T entity) where T : BaseObject => throw new NotSupportedException();
        public void Delete<T>(T entity) where T : BaseObject => throw new NotSupportedException();
        public NHibernate.ISession GetSession() => throw new NotSupportedException();
    }

    [Fact]
    public void Expenses_per_person_are_capped_over_the_types_and_range()
    {
        var person = Guid.NewGuid();
        EdEntryTarget Stored(string type, decimal amount, int day) => new()
        {
            Target = person,
            EdEntry = new EdEntry { Id = Guid.NewGuid(), Date = Today.AddDays(day), Amount = amount, EdEntryType = new DramerexType { Key = type } }
        };
        // The 2000 cap applies to the sum over EXP_GIFT and EXP_MEAL; the space after ';' must not
        // stop EXP_MEAL from matching.
        var validator = new MaxExpensePerPersonInDateRangeValidator
        {
            MaxAmount = 2000,
            ExpenseTypeKeys = "EXP_GIFT; EXP_MEAL",
            HibernateDaoSupportImpl = new Support(Stored("EXP_GIFT", 1000, -3), Stored("EXP_MEAL", 500, -2), Stored("EXP_FUEL", 5000, -1))
        };
        bool Valid(string type, decimal amount) => validator.Validate(new EdEntryDto
        {
            Type = new DramerexTypeDto { Key = type }, Date = Today, Amount = amount,
            Targets = [new EdEntryTargetDto { TargetId = person }]
        }, (IValidationErrors)null);

        // Stored 1000 + 500 = 1500, and adding 500 reaches exactly 2000, which is allowed.
        Assert.True(Valid("EXP_GIFT", 500));
        // 1500 + 501 = 2001, which is over the cap.
        Assert.False(Valid("EXP_MEAL", 501));
        // Fuel is not a capped type, so neither this 9000 nor the stored 5000 is counted.
        Assert.True(Valid("EXP_FUEL", 9000));
    }

    [Fact]
    public void Stored_statuses_map_to_the_contract_and_an_unknown_diary_status_throws()
    {
        Assert.Equal(EntryState.Hold, EdEntryStatus.Hold.CreateEt());
        Assert.Equal(EntryState.Moved, EdEntryStatus.Moved.CreateEt());
        Assert.Equal(DiaryStatus.Reviewed, EdStatusTypes.Reviewed.CreateEt());
        // Reopened has no diary status counterpart, so mapping it throws FatalObjectException.
        Assert.Throws<FatalObjectException>(() => EdStatusTypes.Reopened.CreateEt());
    }

    [Fact]
    public void Descriptions_of_a_type_are_loaded_once_and_then_served_from_the_cache()
    {
        var type = Guid.NewGuid();
        // The fake answers every type with one "Lunch" description.
        var dao = Fake.Of<IEdEntryDescriptionDao>(("SearchByType", _ => new List<EdEntryDescription> { new() { Description = "Lunch" } }));
        var adapter = new EdEntryTypeDescriptionsDataAdapter { Cache = new DictCache(), EdEntryDescriptionDao = dao };

        Assert.Equal("Lunch", adapter.Get(type).List.Single().Value);
        // Repeated Get calls return the same cached instance.
        Assert.Same(adapter.Get(type), adapter.Get(type));
        // Fake.Get(dao).Calls records each call made on the fake, so a single call shows that the
        // cache served the later Gets.
        Assert.Single(Fake.Get(dao).Calls);
    }

    [Fact]
    public void Closing_a_period_totals_the_diary_and_opening_starts_a_zero_balance()
    {
        var owner = Guid.NewGuid();
        var closing = new Diary { Id = Guid.NewGuid(), Owner = new User { Id = owner }, OpenBalances = [new OpenBalance { Openbalance = 500 }] };
        var opening = new Diary { Id = Guid.NewGuid(), Owner = new User { Id = owner }, Currency = "EUR", Period = new EdPeriod { DateStart = Today } };
        EdEntry Entry(string type, decimal amount) => new() { EdEntryType = new DramerexType { Key = type }, Amount = amount };
        var balances = new List<OpenBalance>();
        var service = new ManageExpenseDiaryService
        {
            ExpenseDiaryDao = Fake.Of<IExpenseDiaryDao>(("GetDiariesToSetToNewStatus", a => (EdStatusTypes)a[0] == EdStatusTypes.Completed ? new List<Diary> { closing } : new List<Diary> { opening })),
            EdEntryDao = Fake.Of<IEdEntryDao>(("DiaryEntryList", _ => new List<EdEntry> { Entry("EXP_FUEL", 120), Entry("EXP_MEAL", 30), Entry("INC_ADV", 50) })),
            OpenBalanceDao = Fake.Of<IOpenBalanceDao>(("Save", a => { balances.Add((OpenBalance)a[0]); return a[0]; }))
        };

        var res = service.CheckPeriod(owner, owner, Today);

        Assert.Equal(OperationResultDto.OpResult.OK, res.Result);
        Assert.Equal(EdStatusTypes.Completed, closing.Status);
        // The EXP_ entries sum to 120 + 30 = 150, the INC_ entry gives 50, and the close balance
        // is 500 − 150 + 50 = 400.
        Assert.Equal((150m, 50m, 400m), (closing.TotalExp, closing.TotalInc, closing.CloseBal));
        Assert.NotNull(closing.DateComplete);
        Assert.Equal(EdStatusTypes.Open, opening.Status);
        // The newly opened diary gets one open balance of 0, in the diary's currency and linked to
        // it.
        Assert.Equal(0m, balances.Single().Openbalance);
        Assert.Equal(("EUR", opening.Id), (balances[0].Currency, balances[0].Diary.Id));
    }

    [Fact]
    public void Moving_a_visa_paid_entry_to_another_day_updates_its_mirror_income()
    {
        var diary = new Diary { Id = Guid.NewGuid(), Owner = new User { Id = Guid.NewGuid() }, Status = EdStatusTypes.Open };
        var mirrorType = new DramerexType { Id = Guid.NewGuid() };
        var entry = new EdEntry { Id = Guid.NewGuid(), Diary = diary, Date = Today, Description = "Hotel", PaidVisa = true, Amount = 100 };
        // The mirror matches the entry's date, description and amount, and carries the mirror
        // income type.
        var mirror = new EdEntry { Id = Guid.NewGuid(), Diary = diary, Date = Today, Description = "Hotel", Amount = 100, EdEntryType = mirrorType };
        var service = new ManageExpenseDiaryService
        {
            ExpenseDiaryDao = Fake.Of<IExpenseDiaryDao>(("Find", _ => diary)),
            EdEntryDao = Fake.Of<IEdEntryDao>(("Find", _ => entry), ("Save", a => a[0]), ("DiaryEntryList", _ => new List<EdEntry> { mirror })),
            EdEntryCostCenterDao = Fake.Of<IEdEntryCostCenterDao>(("SearchByEntry", _ => new List<EdEntryCostCenter>())),
            EdEntryTargetDao = Fake.Of<IEdEntryTargetDao>(("SearchByEntry", _ => new List<EdEntryTarget>())),
            ValidationService = Fake.Of<IValidationService>(),
            CacheService = Fake.Of<ICacheService>(),
            EdSettingsProvider = new EdSettingsProvider
            {
                Cache = new DictCache(), ModuleSettingDao = Fake.Of<IModuleSettingDao>(),
                DefaultSettings = new EdModuleSettingDto { CreateMirrorIncome = true, MirrorIncomeType = new DramerexTypeDto { Id = mirrorType.Id } }
            }
        };

        // The saved DTO moves the entry to tomorrow and raises its amount to 150.
        service.SaveEntry(new EdEntryDto { Id = entry.Id, DiaryId = diary.Id, Type = new DramerexTypeDto { Id = Guid.NewGuid() }, Date = Today.AddDays(1), Description = "Hotel", Amount = 150, PaidVisa = true, Targets = [] });

        // The mirror follows both the new amount and the new date.
        Assert.Equal((150m, Today.AddDays(1)), (mirror.Amount, mirror.Date));
    }
}
