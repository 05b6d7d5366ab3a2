/*
 * Checks the consulting models' string-backed converted properties: dates stored as day.month.year
 * text, household and vehicle risk codes mapped to and from their labels, and the age put into a
 * recommendation model.
 */
using WebClient.Mobile.Models.Consulting;

namespace Dalnetix.Tests.WebClientMobile;

public class ConsultingModelTests
{
    [Fact]
    public void Dates_are_read_and_written_as_day_month_year()
    {
        var future = new FutureInvestModel { Date = "05.03.2024" };
        Assert.Equal(new DateTime(2024, 3, 5), future.DateConverted);

        future.DateConverted = new DateTime(2025, 12, 1);
        Assert.Equal("01.12.2025", future.Date);

        // A FutureInvestModel with no Date converts to null, while a new InvestmentModel already
        // converts to today; only the date part is compared, so the time of day does not matter.
        Assert.Null(new FutureInvestModel().DateConverted);
        Assert.Equal(DateTime.Today, new InvestmentModel().DateConverted!.Value.Date);
    }

    [Fact]
    public void A_recommended_person_is_as_old_as_the_birthdays_already_passed()
    {
        // The 30th birthday falls tomorrow, so only 29 birthdays have passed and the age is 29.
        var person = new Dalnetix.Common.Service.Contract.Dto.PersonSimpleDto { BirthDate = DateTime.Today.AddYears(-30).AddDays(1) };

        Assert.Equal(29, WebClient.Mobile.Helper.ModelExt.CreateRecomendationModel(person).Age);
    }

    [Fact]
    public void Household_risks_translate_codes_and_carry_responsibility_as_a_flag()
    {
        var model = new PropertyProtectionModel { HousholdRisks = ["Theft", "Glass", "Unknown"] };
        // An unknown code gives null instead of being dropped, so the list keeps one entry per
        // code.
        Assert.Equal(["Odcizení", "Sklo", null], model.HouseholdRisksConverted);

        // The responsibility label becomes the HouseholdResp flag and not a stored code, and
        // reading the labels back appends it again; vehicles keep it as an ordinary code.
        model.HouseholdRisksConverted = ["Požár", "Odpovědnost"];
        Assert.Equal(["Fire"], model.HousholdRisks);
        Assert.True(model.HouseholdResp);
        Assert.Equal(["Požár", "Odpovědnost"], model.HouseholdRisksConverted);

        var vehicle = new VehicleProtectionModel { RisksConverted = ["Odpovědnost", "Voda"] };
        Assert.Equal(["Responsibility", "Water"], vehicle.Risks);
    }
}
