using System.Xml.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.GrossToNet.StateMachine;
using Dalnetix.GrossToNet.Validators;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Tests.Fakes;
using Spring.Validation;

namespace Dalnetix.Tests.GrossToNet;

public class GrossToNetTests
{
    /// <summary>Answers GetActive and GetQuery from in-memory rows.</summary>
    private class ListDao(params object[] rows) : IHibernateDaoSupportImpl
    {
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
        Assert.Empty(new G2NModuleSetting(new ModuleSetting()).ListDegresivniMarze);
    }

    [Fact]
    public void Children_block_the_condition_unless_in_a_skipped_state()
    {
        var parent = new G2NDiscount(Guid.NewGuid());
        var skipped = Guid.NewGuid();
        var later = new G2NDiscount(Guid.NewGuid()) { ParentDiscount = parent, Name = "B", State = new DramerexType(Guid.NewGuid()), ValidFrom = new DateTime(2024, 2, 1), Period = new Period { Name = "Q1" } };
        var earlier = new G2NDiscount(Guid.NewGuid()) { ParentDiscount = parent, Name = "A", State = new DramerexType(Guid.NewGuid()), ValidFrom = new DateTime(2024, 1, 1), Period = new Period { Name = "Q1" } };
        var ended = new G2NDiscount(Guid.NewGuid()) { ParentDiscount = parent, Name = "C", State = new DramerexType(skipped), Period = new Period() };
        var validator = new ChildrenExistenceValidator { Dao = new ListDao(later, earlier, ended), SkippedStateIds = [skipped], ValidationMessage = "Has children:" };
        var errors = new ValidationErrors();

        Assert.False(validator.Validate(new G2NDiscountDto { Id = parent.Id }, null, errors));
        Assert.Equal("Has children:" + Environment.NewLine + "A (Q1)" + Environment.NewLine + "B (Q1)", errors.GetErrors("error").Single().Id);
        Assert.True(validator.Validate(new G2NDiscountDto { Id = later.Id }, null, new ValidationErrors()));
    }

    [Fact]
    public void Owner_of_a_forbidden_person_type_is_rejected()
    {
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

        type = "EMPLOYEE";
        Assert.True(validator.Validate(discount, null, new ValidationErrors()));
        type = null;
        Assert.True(validator.Validate(discount, null, new ValidationErrors()));
    }
}
