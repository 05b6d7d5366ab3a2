/*
 * Builds one institution's household budget profile inside the constructor. It reads the budget
 * items once. Items with owner type "I" give the household totals, and all items together give the
 * profile's own income and expenses. It then builds a UserDfProfile for each household member,
 * adds up their expenses and sorts each member into adults or children. Savings targets, reserve
 * and loan values are read at the end.
 */
using Dalnetix.Consulting.Business;
using Dalnetix.Core.Values.Consulting;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Serilog;
using System.Data.Common;
using System.Linq;

namespace Dalnetix.Consulting.Business;

public class HouseholdDfProfile : ProfileBase
{
    public Guid InstitutionId => institutionId;
    private readonly Guid institutionId;
    private const string CHILD_KEY = "CHILD";

    public List<PersonWithProfile> Persons { get => persons; }
    private readonly List<PersonWithProfile> persons = [];

    public List<PersonWithProfile> Children { get => children; }
    private readonly List<PersonWithProfile> children = [];

    public List<PersonWithProfile> Adults { get => adults; }
    private readonly List<PersonWithProfile> adults = [];

    /// <summary>
    /// Both flags rely on the Adults and Children lists that the constructor fills. One adult
    /// counts as alone only when there are no children.
    /// </summary>
    public bool IsAlone => Adults.Count() == 1 && !Children.Any();
    public bool IsAloneWithChildren => Adults.Count() == 1 && Children.Any();

    public double MemberExpenses { get; protected set; }
    public double TotalExpenses { get; protected set; }

    public double OutstandingLoanAndCredit { get; protected set; }

    public double HouseholdIncome { get; protected set; }
    public double HouseholdIncomeIndependent { get; protected set; }
    public double HouseholdExpenses { get; protected set; }

    public double Income { get; protected set; }
    public double IncomeIndependent { get; protected set; }

    /// <summary>
    /// A child with no birth date counts as age zero, so that child is taken as the youngest. The
    /// smallest age in days is divided by 365 and rounded down. For example, ages of 3650 and 1000
    /// days give 1000 / 365 = 2.74, so the result is 2.
    /// </summary>
    public double AgeOfYoungestChild => Math.Floor(Children.Select(c => new { c, age = c.PersonVO.BirthDate.HasValue ? (DateTime.Now - c.PersonVO.BirthDate) : TimeSpan.FromDays(0) }).Min(a => a.age).Value.TotalDays / 365);

    public int SavingsTarget1 { get; protected set; }
    public int SavingsTarget2 { get; protected set; }
    public int SavingsTarget3 { get; protected set; }
    public int PowerReserve { get; protected set; }
    public bool IsPowerReserveRequired { get; protected set; }
    public int Christmas { get; private set; }

    public HouseholdDfProfile(Guid institutionId) : base(institutionId)
    {
        this.institutionId = institutionId;

        var basicProfile = BudgetAnalysisService.Instance.GetHouseholdBudgetProfileValues(institutionId);

        // Household total actual income
        var hhblead = basicProfile.Where(p => p.OwnerType == "I").ToList();
        // Only items with owner type "I" count here. Main and auxiliary income are added together,
        // and other income is kept apart as the independent figure.
        HouseholdIncome = hhblead.Where(p => p.ItemKey == INCOME_MAIN || p.ItemKey == INCOME_AUX).Sum(p => p.ItemValue);
        HouseholdIncomeIndependent = hhblead.Where(p => p.ItemKey == INCOME_OTHER).Sum(p => p.ItemValue);
        // An item counts as an expense when its hierarchy equals EXPENSES or starts with the
        // "VYDAJE/" prefix.
        HouseholdExpenses = hhblead.Where(p => p.GroupsHierarchy == EXPENSES || p.GroupsHierarchy.StartsWith("VYDAJE/")).Sum(p => p.ItemValue);  

        // Calculate actual Income of this user
        Income = basicProfile.Where(p => p.ItemKey == INCOME_MAIN || p.ItemKey == INCOME_AUX).Sum(p => p.ItemValue);
        IncomeIndependent = basicProfile.Where(p => p.ItemKey == INCOME_OTHER).Sum(p => p.ItemValue);

        // Calculate actual expenses of the user
        Expenses = basicProfile.Where(p => (p.GroupsHierarchy == EXPENSES || p.GroupsHierarchy.StartsWith("VYDAJE/")) && !igonredExpenses.Contains(p.ItemKey)).Sum(p => p.ItemValue);

        // Christmas
        var c = GetInt(EXPENSE_CHRISTMAS);
        // Christmas is one twelfth of the stored value, cut to an int, so 1250 gives 104. It is
        // added after the filtered expenses, so the ignored keys have already been left out.
        if (c != null)
        {
            Christmas = (int)(c.Value / 12.0);
            Expenses += Christmas;
        }

        // This local persons list hides the field of the same name. Persons keeps members in the
        // order the service returns them.
        var (persons, institution) = BudgetAnalysisService.Instance.GetHouseholdMembersOrderedBySpec(institutionId);

        Persons.Clear();

        // Income and savings
        foreach (var person in persons)
        {
            // Each member gets its own UserDfProfile for the same institution, and that profile's
            // Expenses is added to MemberExpenses.
            var p = new UserDfProfile(person.Id, institutionId);
            MemberExpenses += p.Expenses;

            var pp = new PersonWithProfile(person, p);
            Persons.Add(pp);
            // A position key of CHILD puts the member in Children. Any other key puts the member
            // in Adults.
            if (person.PositionKey == CHILD_KEY)
                Children.Add(pp);
            else
                Adults.Add(pp);
        }

        // This must run after the loop so that MemberExpenses includes every member. It is added
        // to the household's own Expenses, which already includes Christmas.
        TotalExpenses = MemberExpenses + Expenses;

        // Only the first matching item is used. When no item matches, FirstOrDefault gives 0.
        OutstandingLoanAndCredit = basicProfile
          .Where(p => p.ItemKey == OUTSTANDING_LOAN)
          .Select(p => p.ItemValue)
          .FirstOrDefault();

        // Each savings target stays at its default of 0 when GetInt finds no value.
        var savings = GetInt(TARGET_CAPITAL1_ADULT);
        if (savings != null)
            SavingsTarget1 = savings.Value;

        savings = GetInt(TARGET_CAPITAL2_ADULT);
        if (savings != null)
            SavingsTarget2 = savings.Value;

        savings = GetInt(TARGET_CAPITAL3_ADULT);
        if (savings != null)
            SavingsTarget3 = savings.Value;

        var powerReserve = GetInt(TARGET_CAPITAL_POWER_R);
        if (powerReserve != null)
            PowerReserve = powerReserve.Value;

        IsPowerReserveRequired = GetBool(TARGET_CAPITAL_POWER_R_REQUIRED);
    }
}
