/*
 * Checks three document-number strategies against fake DAOs. Counter returns a stored counter
 * value, or nothing, and records every counter that gets saved. Users returns the user with an
 * optional cost center and a login. Each strategy joins the year, a part taken from the cost
 * center, the user or a rank, and the next counter value, then saves the incremented counter.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Tests.Fakes;
using PRIVONOR.Eforms;

namespace Dalnetix.Tests.Eforms;

public class EformsNumberingTests
{
    private static readonly Guid UserId = Guid.NewGuid();

    private static (IExtraDataDao Dao, List<ExtraData> Saved) Counter(string current)
    {
        var saved = new List<ExtraData>();
        var dao = Fake.Of<IExtraDataDao>(
            ("GetData", _ => current == null ? null : new ExtraData { Data = current, Owner = UserId }),
            ("Save", a => { saved.Add((ExtraData)a[0]); return null; }));
        return (dao, saved);
    }

    private static IUserDao Users(string costCenterNo, string login = "jdoe") =>
        Fake.Of<IUserDao>(("Find", _ => new User
        {
            Id = UserId,
            Login = login,
            CostCenter = costCenterNo == null ? null : new CostCenter { No = costCenterNo }
        }));

    [Fact]
    public void Contract_number_is_year_cost_center_and_next_count_of_the_year()
    {
        // Counter "6" gives 7, padded to three digits, and cost center 4711 is padded to seven:
        // year + "0004711" + "007".
        var (dao, saved) = Counter("6");
        var number = new ContractDocNumberingStrategy(dao, Users("4711")).GetNumber(UserId);

        Assert.Equal(DateTime.Now.Year + "0004711" + "007", number);
        Assert.Equal("7", saved.Single().Data);
        // without a cost center the login stands in, cut to its last 7 characters
        Assert.Equal(DateTime.Now.Year + "aclogin" + "001",
            new ContractDocNumberingStrategy(Counter(null).Dao, Users(null, "maclogin")).GetNumber(UserId));
    }

    [Fact]
    public void Basic_number_starts_the_count_at_one_and_needs_a_long_cost_center()
    {
        // With no stored counter the count starts at 1, and the new counter is saved under EF_ID
        // for this user.
        var (dao, saved) = Counter(null);
        // A two-digit year, then the last three characters of cost center 12345 ("345"), then the
        // count.
        Assert.Equal($"{DateTime.Today.Year - 2000}345" + "1", new BasicDocNumberingStrategy(dao, Users("12345")).GetNumber(UserId));
        Assert.Equal("EF_ID", saved.Single().Key);
        Assert.Equal(UserId, saved.Single().Owner);
        // A three-character cost center gives "000", and stored counter "9" becomes an unpadded
        // "10".
        Assert.Equal($"{DateTime.Today.Year - 2000}000" + "10", new BasicDocNumberingStrategy(Counter("9").Dao, Users("123")).GetNumber(UserId));
    }

    [Fact]
    public void User_number_puts_the_users_rank_before_a_six_digit_count()
    {
        // The SQL runner returns 12 when the userid parameter is this user's id, and 0 otherwise.
        var runner = Fake.Of<ISQLRunnerDao>(("ExecuteScalar", a => ((Dictionary<string, object>)a[1])["userid"].Equals(UserId) ? 12L : 0L));
        var number = new ContractUserNumNumberingStrategy(Counter("41").Dao, Users("1"), runner).GetNumber(UserId);
        // Rank 12 is padded to four digits, and counter 41 becomes 42, padded to six digits.
        Assert.Equal(DateTime.Now.Year + "0012" + "000042", number);
    }
}
