/*
 * Tests parts of the gross-to-net discount module. They cover margin bands read from setting XML,
 * validators for child discounts and forbidden owner types, the distributor-institution SQL
 * condition, Excel import of discounts, the lowered-price load for accord tenders, and mailing a
 * discount to its distributors. The Fake proxy, the shared TestLocator, an in-memory DAO and
 * in-memory caches stand in for dependencies. Tests whose code resolves services register them in
 * the locator before the code under test runs.
 */
using System.Data;
using System.Xml.Linq;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Dao;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.GrossToNet.Import;
using Dalnetix.GrossToNet.Settings;
using Dalnetix.GrossToNet.StateMachine;
using Dalnetix.GrossToNet.Validators;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.Tests.Fakes;
using Spring.Validation;
using Syncfusion.XlsIO;
using Welvolor.Notification;
using Welvolor.StateMachine;

namespace Dalnetix.Tests.GrossToNet;

public class GrossToNetTests
{
    /// <summary>Answers GetActive and GetQuery from in-memory rows.</summary>
    private class ListDao(params object[] rows) : IHibernateDaoSupportImpl
    {
        /// <summary>
        /// Only rows whose Flag is Active count; the members that would need a real session throw,
        /// so a test fails if the code reaches them.
        /// </summary>
        public IQueryable<T> GetActive<T>() where T : BaseObject => GetQuery<T>().Where(x => x.Flag == ObjectState.Active);
        public TResult GetActive<TObject, TResult>(Func<IQueryable<TObject>, TResult> query) where TObject : BaseObject => query(GetActive<TObject>());
        public IQueryable<T> GetQuery<T>() where T : BaseObject => rows.OfType<T>().AsQueryable();
        public object CreateSQLQuery(string queryString) => throw new NotSupportedException();
        public T Save<T>(T entity) where T : BaseObject => throw new NotSupportedException();
        public void Delete<T>(T entity) where T : BaseObject => throw new NotSupportedException();
        public NHibernate.ISession GetSession() => throw new NotSupportedException();
    }

    [Fact]
    public void Degressive_margins_read_comma_or_dot_decimals_and_an_empty_price_cap_as_zero()
    {
        // The two bands mix comma and dot decimals, and band 1 has an empty price cap. The asserts
        // expect 150,5 as 150.5, 54,93 as 54.93 and the empty cap as 0.
        var ms = new ModuleSetting
        {
            Data = XDocument.Parse("""
                <settings><degresivni-marze>
                  <item pasmo="1" zaklad-od="0" zaklad-do="150,5" max-konecna-cena="" sazba="36.5" sazba-dph="10" napocet="0" />
                  <item pasmo="2" zaklad-od="150,51" zaklad-do="300" max-konecna-cena="450" sazba="33" sazba-dph="10" napocet="54,93" />
                </degresivni-marze></settings>
                """)
        };

        var bands = new G2NModuleSetting(ms).ListDegresivniMarze;

        Assert.Equal([1, 2], bands.Select(b => b.Pasmo));
        Assert.Equal((150.5m, 0m, 36.5m), (bands[0].ZakladDo, bands[0].MaxKonecnaCena, bands[0].Sazba));
        Assert.Equal((150.51m, 450m, 54.93m), (bands[1].ZakladOd, bands[1].MaxKonecnaCena, bands[1].Napocet));
        // A setting without data gives an empty band list rather than failing.
        Assert.Empty(new G2NModuleSetting(new ModuleSetting()).ListDegresivniMarze);
    }

    [Fact]
    public void Children_block_the_condition_unless_in_a_skipped_state()
    {
        // The parent has three children. B and A are in ordinary states, while C is in the state
        // listed in SkippedStateIds, so C never appears in the message.
        var parent = new G2NDiscount(Guid.NewGuid());
        var skipped = Guid.NewGuid();
        var later = new G2NDiscount(Guid.NewGuid()) { ParentDiscount = parent, Name = "B", State = new DramerexType(Guid.NewGuid()), ValidFrom = new DateTime(2024, 2, 1), Period = new Period { Name = "Q1" } };
        var earlier = new G2NDiscount(Guid.NewGuid()) { ParentDiscount = parent, Name = "A", State = new DramerexType(Guid.NewGuid()), ValidFrom = new DateTime(2024, 1, 1), Period = new Period { Name = "Q1" } };
        var ended = new G2NDiscount(Guid.NewGuid()) { ParentDiscount = parent, Name = "C", State = new DramerexType(skipped), Period = new Period() };
        var validator = new ChildrenExistenceValidator { Dao = new ListDao(later, earlier, ended), SkippedStateIds = [skipped], ValidationMessage = "Has children:" };
        var errors = new ValidationErrors();

        Assert.False(validator.Validate(new G2NDiscountDto { Id = parent.Id }, null, errors));
        // The message lists each blocking child as name and period on its own line, A before B,
        // though B was given to the DAO first.
        Assert.Equal("Has children:" + Environment.NewLine + "A (Q1)" + Environment.NewLine + "B (Q1)", errors.GetErrors("error").Single().Id);
        // A discount with no children in the DAO passes.
        Assert.True(validator.Validate(new G2NDiscountDto { Id = later.Id }, null, new ValidationErrors()));
    }

    [Fact]
    public void Owner_of_a_forbidden_person_type_is_rejected()
    {
        // The fake reads this local on each call, so changing it between validations changes what
        // the validator sees; null makes the fake return no person.
        string type = "EXTERNAL";
        var validator = new OwnerTypeValidator
        {
            ForbiddenPersonTypes = ["EXTERNAL"],
            ValidationMessage = "Owner not allowed",
            PersonSearchService = Fake.Of<IPersonSearchService>(("GetPersonDetailByUserId", _ => type == null ? null : new PersonSimpleDto { PersonTypeKey = type }))
        };
        var discount = new G2NDiscountDto { Owner = new UserDto(Guid.NewGuid()) };
        var errors = new ValidationErrors();

        Assert.False(validator.Validate(discount, null, errors));
        Assert.Equal("Owner not allowed", errors.GetErrors("error").Single().Id);

        // A type not in ForbiddenPersonTypes passes, and so does an owner with no person found at
        // all.
        type = "EMPLOYEE";
        Assert.True(validator.Validate(discount, null, new ValidationErrors()));
        type = null;
        Assert.True(validator.Validate(discount, null, new ValidationErrors()));
    }

    [Fact]
    public void A_code_and_an_institution_of_one_assignment_are_joined_by_and()
    {
        var institution = Guid.NewGuid();
        var discount = new G2NDiscountDto { DistributorInstitutions = [new G2NDiscountDistribInstDto { DistributorInstitutionCode = "C1", Institution = new InstitutionDto { Id = institution } }] };

        var where = GrossToNetDaoHelper.BuildDistributorInstitutionWhereCondition(discount, null);

        // One assignment with both a code and an institution gives the code column and the
        // institution id joined by and, with the id in quotes.
        Assert.Contains($"sd.INFO1_5000 = 'C1' and ID_0012 = '{institution}'", where);
    }

    /// <summary>
    /// Minimal provider that reads only the Number column of each row and gives each discount an
    /// empty item list.
    /// </summary>
    private class NumberDiscounts : DiscountsProvider
    {
        public override string DiscountTypeKey => "A";

        protected override bool GetRow(DataRow row, G2NDiscountDto item, int rowNumber)
        {
            item.Number = GetText(row, "Number");
            item.Items = [];
            return true;
        }
    }

    [Fact]
    public void Discount_import_reads_every_row_down_to_the_last()
    {
        // The import's collaborators are put in the shared locator by name as fakes that answer
        // only defaults.
        TestLocator.Register("ProductDao", Fake.Of<IProductDao>());
        TestLocator.Register("CacheService", Fake.Of<ICacheService>());
        TestLocator.Register("DistributorDao", Fake.Of<IDistributorDao>());
        TestLocator.Register("DistributorInstitutionCodeDao", Fake.Of<IDistributorInstitutionCodeDao>());
        TestLocator.Register("G2NLocal", Fake.Of<IG2NLocal>());
        TestLocator.Register("SecurityService", Fake.Of<ISecurityService>());
        TestLocator.Register("G2NTemplateDao", Fake.Of<IG2NTemplateDao>());
        // A one-sheet workbook with a header and two data rows, saved to memory; D2 must come back
        // too, so the last row is read.
        using var engine = new ExcelEngine();
        var book = engine.Excel.Workbooks.Create(1);
        book.Worksheets[0]["A1"].Text = "Number";
        book.Worksheets[0]["A2"].Text = "D1";
        book.Worksheets[0]["A3"].Text = "D2";
        var data = new MemoryStream();
        book.SaveAs(data);

        Assert.Equal(["D1", "D2"], new NumberDiscounts().Import(data.ToArray()).Select(d => d.Number));
    }

    /// <summary>
    /// Exposes the protected LoadLoweredPrice of TorraNiaCalculator to the test.
    /// </summary>
    private class TorraNiaProbe : Dalnetix.GrossToNet.Custom.TorraNiaCalculator
    {
        public void Lowered(G2NDiscountDto discount) => LoadLoweredPrice(discount);
    }

    [Fact]
    public void An_accord_price_tender_without_distributors_keeps_the_lowered_price_of_each_item_that_has_one()
    {
        // An ACCB_TENDER discount with no distributors: the first item has a lowered price of 90,
        // the second none and a bonus of 5.
        var item = new G2NDiscountItemDto { LoweredPrice = 90, FinancialBonus = 0 };
        var discount = new G2NDiscountDto { Type = new DramerexTypeDto { Key = "ACCB_TENDER" }, Items = [item, new G2NDiscountItemDto { FinancialBonus = 5 }] };

        new TorraNiaProbe().Lowered(discount);

        // Only the item with a lowered price gets it copied to ExistujiciSnizenaCena; the other
        // stays 0.
        Assert.Equal([90m, 0m], discount.Items.Select(i => i.ExistujiciSnizenaCena));
    }

    [Fact]
    public async Task A_tender_discount_without_an_owner_is_still_mailed_to_its_distributor()
    {
        // distributor is assigned to the discount, while unused only has addresses in the
        // settings; InformUnusedDistributors is true, so it should get mail too.
        var distributor = Guid.NewGuid();
        var unused = Guid.NewGuid();
        var discount = new G2NDiscountDto
        {
            Type = new DramerexTypeDto { Key = "ACCB_TENDER" },
            State = new DramerexTypeDto(),
            Items = [],
            DistributorInstitutions = [new G2NDiscountDistribInstDto { DistributorId = distributor }]
        };
        // A new event per GetEvent call keeps each Notify argument separate for inspection.
        var notification = Fake.Of<INotification>(("GetEvent", _ => new EmailNotificationEvent()));
        // PopulateDetail returns its argument as given and Export an empty attachment. The setting
        // DAO fake answers only defaults, and DefaultSettings holds the addresses per distributor
        // id.
        var action = new SendEmailToDistributorsAction
        {
            G2NService = Fake.Of<IG2NService>(("PopulateDetail", a => a[0]), ("Export", _ => new AttachmentDto { Name = "x.xls", Data = [] })),
            Notification = notification,
            DistributorInstitutionCodeDao = Fake.Of<IDistributorInstitutionCodeDao>(("GetListForInstitutions", _ => new List<Dalnetix.TOrder.Dao.Contract.Domain.DistributorInstitutionCode> { new() })),
            ModuleSettingsProvider = new SendEmailToDistributorsActionSettingProvider
            {
                Cache = new DictCache(),
                ModuleSettingDao = Fake.Of<IModuleSettingDao>(),
                DefaultSettings = new SendEmailToDistributorsActionSettingDto { DistributorsEmails = new() { [distributor] = ["d@x.example"], [unused] = ["u@x.example"] }, EmailTemplateSuffixByG2NType = [], InformUnusedDistributors = true }
            }
        };

        var result = await action.ExecuteAsync(new G2NProcess { G2NDiscount = discount });

        // The discount has no owner, yet the action succeeds and sends two mails in order: first
        // to the assigned distributor, then to the unused one.
        Assert.Equal(ResultState.OK, result.State);
        var sent = Fake.Get(notification).Calls.Where(c => c.Name == "Notify").Select(c => (EmailNotificationEvent)c.Args[0]).ToList();
        Assert.Equal(2, sent.Count);
        Assert.Contains(sent[0].To, a => a.Address == "d@x.example");
        Assert.Contains(sent[1].To, a => a.Address == "u@x.example");
    }
}
