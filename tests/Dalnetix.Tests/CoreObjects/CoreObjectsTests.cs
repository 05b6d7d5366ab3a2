/*
 * Covers finance and validation helpers and several business objects: VAT amount checks, Czech and
 * Slovak bank code and account checks, IBAN, PESEL and birth number checks, cost centre selection
 * on expense entries, the Sunday day-number mapping, and XML round trips of questionnaire items
 * and search template fields.
 */
using System.Xml;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values.SearchConfig;

namespace Dalnetix.Tests.CoreObjects;

public class CoreObjectsTests
{
    [Fact]
    public void Expense_amounts_must_agree_with_the_vat_rate()
    {
        // Net 10.00 at a 20 % rate gives 12.00; 12.004 is within tolerance, 12.10 is not.
        Assert.True(EntryBO.AreAmountsCorrect(12.004, 10.00, 20));
        Assert.False(EntryBO.AreAmountsCorrect(12.10, 10.00, 20));
        // With a zero rate gross equals net.
        Assert.True(EntryBO.AreAmountsCorrect(10, 10, 0));
        // NaN never passes.
        Assert.False(EntryBO.AreAmountsCorrect(double.NaN, 10, 20));
    }

    [Fact]
    public void Czech_and_slovak_bank_numbers_are_checked_only_there()
    {
        // Four digits pass for CZ; two digits fail for SK but pass for PL, where no check applies.
        Assert.True(ValidatorHelper.isBankCodeValid("0800", "CZ"));
        Assert.False(ValidatorHelper.isBankCodeValid("80", "SK"));
        Assert.True(ValidatorHelper.isBankCodeValid("80", "PL"));

        // A prefix and a number joined by '-'; changing the last digit breaks the check.
        Assert.True(ValidatorHelper.isAccountValid("19-2000145399", "CZ"));
        Assert.False(ValidatorHelper.isAccountValid("19-2000145398", "CZ"));
        // For RO any text passes.
        Assert.True(ValidatorHelper.isAccountValid("anything", "RO"));
    }

    /// <summary>
    /// IBANs carry mod-97 check digits; spaces are allowed, a changed last digit or an empty string
    /// fails, and a valid foreign IBAN passes for territory RO.
    /// </summary>
    [Theory]
    [InlineData("CZ65 0800 0000 1920 0014 5399", "CZ", true)]
    [InlineData("CZ65 0800 0000 1920 0014 5398", "CZ", false)]
    [InlineData("GB82WEST12345698765432", "RO", true)]
    [InlineData("", "CZ", false)]
    public void Iban_check_digits(string iban, string territory, bool valid)
    {
        Assert.Equal(valid, ValidatorHelper.isIbanValid(iban, territory));
    }

    [Fact]
    public void Polish_iban_may_omit_its_country_code()
    {
        // A Polish IBAN passes with or without the PL prefix and with spaces; a German one fails.
        Assert.True(ValidatorHelper.IsValidPLIbanOrIbanWithoutCountryCode("PL61109010140000071219812874"));
        Assert.True(ValidatorHelper.IsValidPLIbanOrIbanWithoutCountryCode("61 1090 1014 0000 0712 1981 2874"));
        Assert.False(ValidatorHelper.IsValidPLIbanOrIbanWithoutCountryCode("DE89370400440532013000"));
    }

    [Fact]
    public void Pesel_and_birth_numbers()
    {
        // The last PESEL digit is a check digit, so changing 9 to 8 fails.
        Assert.True(ValidatorHelper.isPESELValid("44051401359"));
        Assert.False(ValidatorHelper.isPESELValid("44051401358"));
        Assert.Equal(new DateTime(1944, 5, 14), ValidatorHelper.getBirthDateFromPESEL("44051401359"));
        // Month digits 32 mean December of a 2000s year, so this number gives 1 December 2002.
        Assert.Equal(new DateTime(2002, 12, 1), ValidatorHelper.getBirthDateFromPESEL("02320100000"));
        // Only full years count: one day before the anniversary gives 19, on it 20.
        Assert.Equal(19, ValidatorHelper.GetYearDifference(new DateTime(2002, 12, 1), new DateTime(2022, 11, 30)));
        Assert.Equal(20, ValidatorHelper.GetYearDifference(new DateTime(2002, 12, 1), new DateTime(2022, 12, 1)));

        Assert.True(ValidatorHelper.isPinValid("736028/5163"));
        // A ten-digit birth number must be divisible by 11; 7360285163 is, so the one ending in 4
        // is not.
        Assert.False(ValidatorHelper.isPinValid("7360285164"));
        // A nine-digit number has no check digit and passes.
        Assert.True(ValidatorHelper.isPinValid("530101123"));
        // Month digits 13 are not a valid month.
        Assert.False(ValidatorHelper.isPinValid("731301/5163"));

        Assert.True(ValidatorHelper.isEmailValid("rep@pharma.cz"));
        // A domain without a dot fails.
        Assert.False(ValidatorHelper.isEmailValid("rep@pharma"));
    }

    [Fact]
    public void A_cost_centre_chosen_again_before_saving_is_kept()
    {
        var cc = new CostCenterVO(Guid.NewGuid());
        var entry = new EntryBO(new EntryVO());
        entry.Values.CostCentersList.Add(new EntryCostCenterVO { CostCenter = cc });

        // An empty selection marks the existing cost centre for deletion.
        entry.ProcessSelectedCostCenters(new List<CostCenterVO>());
        // Choosing it again clears the mark instead of adding a second entry.
        entry.ProcessSelectedCostCenters(new List<CostCenterVO> { cc });

        Assert.False(Assert.Single(entry.Values.CostCentersList).IsForDelete);
    }

    [Fact]
    public void A_questionnaire_item_keeps_its_type_and_required_answer_through_xml()
    {
        var doc = new XmlDocument();
        var node = doc.AppendChild(doc.CreateElement("item"));
        // The item is saved into an element so that loadFromXml can read it back.
        new StdItemBO(new StdItemVO(Guid.NewGuid()) { Type = StdItemVO.StdItemType.Numeric, IsAnswerRequired = true }).saveToXml(node);

        var loaded = new StdItemBO();
        loaded.loadFromXml(node, "en");

        Assert.Equal(StdItemVO.StdItemType.Numeric, loaded.Values.Type);
        Assert.True(loaded.Values.IsAnswerRequired);
    }

    [Fact]
    public void Sunday_maps_to_its_day_number_and_back()
    {
        // The day number must map back to Sunday.
        var sunday = welvolor.dalnetix.Core.Objects.ContactHoursDayDetailsBO.MapToDayNo(DayOfWeek.Sunday);
        Assert.Equal(DayOfWeek.Sunday, welvolor.dalnetix.Core.Objects.ContactHoursDayDetailsBO.MapToDayOfWeek(sunday));
    }

    [Fact]
    public void Template_field_keeps_its_products_through_save_and_load()
    {
        var doc = new XmlDocument();
        doc.LoadXml("<field/>");
        var product = Guid.NewGuid();
        var saved = new SearchConfigTMFieldBO(new SearchConfigVO());
        saved.Values.ProductIds.Add(product);
        // ProductIds should survive saving into and loading from the element.
        saved.saveUserConfigXml(doc.DocumentElement);

        var loaded = new SearchConfigTMFieldBO(new SearchConfigVO());
        loaded.loadFromUserConfigXml(doc.DocumentElement);
        Assert.Equal([product], loaded.Values.ProductIds);
    }
}
