/*
 * Builds a multi-year household budget simulation for the household selected in RiskAndPensions.
 * It exposes the result to the view as sorted lists of simulation items and as one income/expense
 * balance per month. A rebuild reads members and profiles from BudgetAnalysisService,
 * HouseholdDfProfile and UserDfProfile, creates or reuses one simulation item per member and kind
 * in three working lists (income, expense, risk), then recomputes the monthly graph and
 * republishes the filtered lists. Items are reused across rebuilds by type and source id, and each
 * item's Changed event starts a new rebuild when the item is active or its IsActive flag changed.
 * Monthly totals apply precedence: death suppresses disability, inability and work income;
 * disability suppresses inability; maternity suppresses work income.
 */
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Presentation.PensionSummary;
using Dalnetix.Consulting.Presentation.RisksAndPensions;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Threading;

namespace Dalnetix.Consulting.Presentation.Simulation
{

    /// <summary>
    /// The public lists are snapshots that Calculate rebuilds from the three private working lists
    /// declared at the end of the class.
    /// </summary>
    public class Budget : BaseViewModel, IDisposable
    {
        bool inProgres;
        /// <summary>
        /// Backing field of MaximumGraphValue, recomputed at the end of CalculateMonthlyGraph.
        /// </summary>
        double maximumValue;

        /// <summary>
        /// Both collections are created once and are only cleared and refilled, never replaced, so
        /// views bound to HouseholdMembers and MonthlyBalances keep the same instance across
        /// rebuilds.
        /// </summary>
        readonly ObservableCollection<HouseholdMember> householdMembers = new ObservableCollection<HouseholdMember>();
        readonly ObservableCollection<MonthlyBalance> monthlyBalances = new ObservableCollection<MonthlyBalance>();

        /// <summary>
        /// Snapshot lists behind the public Simulations properties; Calculate assigns each a new
        /// filtered, sorted list on every rebuild, while the working lists at the end of the class
        /// hold the items themselves.
        /// </summary>
        List<SimulationItem> income = new List<SimulationItem>();
        List<SimulationItem> pension = new List<SimulationItem>();
        List<SimulationItem> expense = new List<SimulationItem>();
        List<SimulationItem> childRisk = new List<SimulationItem>();

        List<SimulationItem> disabilityRisk = new List<SimulationItem>();
        private List<SimulationItem> _inabilityRiskSimulations = new List<SimulationItem>();
        List<SimulationItem> deathRisk = new List<SimulationItem>();
        List<SimulationItem> pensionIncome = new List<SimulationItem>();

        /// <summary>
        /// Placeholder with an empty name, no institution and zero amounts, giving Household a
        /// non-null value before the first build.
        /// </summary>
        private Household household = new Household(string.Empty, null, 0, 0, 0, 0, 0, 0);

        public Budget()
        {
            // The tick handler stops the timer, so each start of the timer yields a single rebuild
            // after half a second.
            timer.Interval = TimeSpan.FromSeconds(0.5);
            timer.Tick += new EventHandler(timer_Tick);
        }

        public ObservableCollection<HouseholdMember> HouseholdMembers { get { return householdMembers; } }
        public ObservableCollection<MonthlyBalance> MonthlyBalances { get { return monthlyBalances; } }


        public List<SimulationItem> IncomeSimulations
        {
            get
            {
                return income;
            }
            set
            {
                // List does not override Equals, so this is a reference check: assigning a newly
                // built list always raises the notification, even when its contents are identical.
                if(Equals(IncomeSimulations,value)){
                    return;
                }
                income = value;
                RaisePropertyChanged("IncomeSimulations");
            }
        }
      
        public List<SimulationItem> PensionSimulations
        {
            get
            {
                return pension;
            }
            set
            {
                if(Equals(PensionSimulations,value)){
                    return;
                }
                pension = value;
                RaisePropertyChanged("PensionSimulations");
            }
        }

        public List<SimulationItem> ExpenseSimulations
        {
            get
            {
                return expense;
            }
            set
            {
                if(Equals(ExpenseSimulations,value)){
                    return;
                }
                expense = value;
                RaisePropertyChanged("ExpenseSimulations");
            }
        }

        public List<SimulationItem> ChildRiskSimulations
        {
            get
            {
                return childRisk;
            }
            set
            {
                if(Equals(ChildRiskSimulations,value)){
                    return;
                }
                childRisk = value;
                RaisePropertyChanged("ChildRiskSimulations");
            }
        }

        public List<SimulationItem> DisabilityRiskSimulations
        {
            get
            {
                return disabilityRisk;
            }
            set
            {
                if(Equals(DisabilityRiskSimulations,value)){
                    return;
                }
                disabilityRisk = value;
                RaisePropertyChanged("DisabilityRiskSimulations");
            }
        }

        public List<SimulationItem> InabilityRiskSimulations
        {
            get
            {
                return _inabilityRiskSimulations;
            }
            set
            {
                if (Equals(InabilityRiskSimulations, value))
                {
                    return;
                }

                // RaiseAndSetIfChanged from ReactiveUI stores the value into the backing field;
                // the explicit RaisePropertyChanged below then notifies through BaseViewModel as
                // the other setters do.
                this.RaiseAndSetIfChanged(ref _inabilityRiskSimulations, value);

                RaisePropertyChanged("InabilityRiskSimulations");
            }
        }

        public List<SimulationItem> DeathRiskSimulations
        {
            get
            {
                return deathRisk;
            }
            set
            {
                if(Equals(DeathRiskSimulations,value)){
                    return;
                }
                deathRisk = value;
                RaisePropertyChanged("DeathRiskSimulations");
            }
        }

        public List<SimulationItem> PensionIncomeSimulations
        {
            get
            {
                return pensionIncome;
            }
            set
            {
                if(Equals(PensionIncomeSimulations,value)){
                    return;
                }
                pensionIncome = value;
                RaisePropertyChanged("PensionIncomeSimulations");
            }

        }

        public Household Household
        {
            get { return household; }
            set
            {
                if (Equals(household, value))
                {
                    return;
                }
                this.RaiseAndSetIfChanged(ref household, value);
                RaisePropertyChanged("Household");
            }
        }

        #region InProgress

        public bool InProgress
        {
            get
            {
                return inProgres;
            }
            set
            {
                if (inProgres != value)
                {
                    inProgres = value;
                    RaisePropertyChanged("InProgress");
                }
            }
        }

        public double MaximumGraphValue
        {
            get
            {
                return maximumValue; 
            }
            set
            {
                if (maximumValue != value)
                {
                    maximumValue = value;
                    RaisePropertyChanged("MaximumGraphValue");
                }
            }
        }
        #endregion InProgress

        /// <summary>
        /// Runs a rebuild synchronously on the caller's thread; item_Changed also calls this, so a
        /// qualifying item change recomputes the whole simulation.
        /// </summary>
        public void BuildHouseholdData()
        {
            BuildHouseholdDataInternal();
        }

        /// <summary>
        /// SystemIdle priority means the tick is dispatched only when the dispatcher has no
        /// higher-priority work pending.
        /// </summary>
        readonly DispatcherTimer timer = new DispatcherTimer(DispatcherPriority.SystemIdle);

        void timer_Tick(object sender,EventArgs e){
            // Stopping first makes the timer one-shot: it must be started again to schedule
            // another rebuild.
            timer.Stop();
            BuildHouseholdDataInternal();
        }

        void BuildHouseholdDataInternal()
        {
            // GetHouseholdMembers returns a pair: Item1 is the member list and Item2 the
            // institution whose DisplayName names the household.
            var institutionHouseholdData = BudgetAnalysisService.Instance.GetHouseholdMembers(RiskAndPensions.Instance.Household.Institution.Id);
            var institution = institutionHouseholdData.Item2;
            var membersObject = institutionHouseholdData.Item1;


            var householdProfile = new HouseholdDfProfile(RiskAndPensions.Instance.Household.Institution.Id);
            // The profile amounts are cast to int, dropping any fraction (15234.9 becomes 15234).
            // This local shadows the household field and reaches the Household property only at
            // the end of Calculate.
            var household = new Household(institution.DisplayName,
                                          RiskAndPensions.Instance.Household.Institution,
                                          (int)householdProfile.Income,
                                          (int)householdProfile.IncomeIndependent,
                                          (int)householdProfile.Expenses,
                                          (int)householdProfile.HouseholdIncome,
                                          (int)householdProfile.HouseholdIncomeIndependent,
                                          (int)householdProfile.HouseholdExpenses

                                          );

            Calculate(membersObject, householdProfile, household);
        }


        /// <summary>
        /// Performs one full rebuild in this order: update every member's simulation items, replace
        /// HouseholdMembers, set Household, recompute the monthly graph, then republish the sorted
        /// lists. The graph step reads the working lists, so all item updates must come before it.
        /// </summary>
        void Calculate(IEnumerable<TelsaVio.Core.Values.PersonVO> membersObject,HouseholdDfProfile householdProfile,Household household){
            var members = new List<HouseholdMember>();
            foreach (var memberObject in membersObject){
                var memberProfile = new UserDfProfile(memberObject.Id,
                                                      RiskAndPensions.Instance.Household.Institution.Id);
                // Pension1's Person is compared without a null test; Pension2 is only compared
                // when it has a Person. A member named by neither gets 0.
                double pension = 0;
                if (RiskAndPensions.Instance.Pension1.Person.Id == memberObject.Id)
                    pension = RiskAndPensions.Instance.Pension1.PensionValue;
                else if (RiskAndPensions.Instance.Pension2.Person != null && RiskAndPensions.Instance.Pension2.Person.Id == memberObject.Id)
                    pension = RiskAndPensions.Instance.Pension2.PensionValue;

                double disabilityPension = 0;
                // When Risk1 does not name this member, the Risk2 entries are consulted for the
                // disability pension.
                if (RiskAndPensions.Instance.Risk1.Person != null && RiskAndPensions.Instance.Risk1.Person.Id == memberObject.Id)
                {
                    disabilityPension = RiskAndPensions.Instance.Risk1.DisabilityPensionByState;
                }
                else if (RiskAndPensions.Instance.Risk2.PersonRisk1.Person != null && RiskAndPensions.Instance.Risk2.PersonRisk1.Person.Id == memberObject.Id)
                    disabilityPension = RiskAndPensions.Instance.Risk2.PersonRisk1.DisabilityPensionByState;
                else if (RiskAndPensions.Instance.Risk2.PersonRisk2.Person != null && RiskAndPensions.Instance.Risk2.PersonRisk2.Person.Id == memberObject.Id)
                    disabilityPension = RiskAndPensions.Instance.Risk2.PersonRisk2.DisabilityPensionByState;

                // FirstOrDefault looks up the same person again in membersObject, so this argument
                // is memberObject itself unless two entries share an Id, in which case the first
                // of them is passed.
                var member = new HouseholdMember(memberObject.DisplayName,
                                                 memberObject.BirthDate,
                                                 (int)memberProfile.Income,
                                                 (int)memberProfile.IncomeOther,
                                                 (int)memberProfile.Expenses,
                                                 (int)pension,
                                                 (int)disabilityPension,
                                                 memberProfile.Occupation,
                                                 membersObject.Where(mo => mo.Id == memberObject.Id).FirstOrDefault());
                members.Add(member);


                // Only adults get income, pension and risk items; a member listed among both
                // adults and children gets both sets.
                if (householdProfile.Adults.Any(a => a.PersonVO.Id == memberObject.Id))
                {
                    Dalnetix.Consulting.Business.RisksAndPensions.Pension pensionXr = null;
                    Dalnetix.Consulting.Business.RisksAndPensions.Risk1 risk = null;
                    // Any adult not matching Pension1 takes Pension2, without checking that
                    // Pension2 names this member.
                    if (RiskAndPensions.Instance.Pension1.Person.Id == memberObject.Id)
                        pensionXr = RiskAndPensions.Instance.Pension1;
                    else
                        pensionXr = RiskAndPensions.Instance.Pension2;
                    var pensionYear = DateTime.Now;
                    // Adds the years left until pension age to today. A member aged 40 with
                    // PensionAge 65 gets a date 25 years ahead, and only its Year is used below. A
                    // negative difference gives a past year.
                    pensionYear = pensionYear.AddYears(pensionXr.PensionAge - member.AgeYears);
                    if (RiskAndPensions.Instance.Risk1.Person != null && RiskAndPensions.Instance.Risk1.Person.Id == memberObject.Id)
                        risk = RiskAndPensions.Instance.Risk1;

                    else
                    {
                        // Both Risk2 checks run, so if both entries named the member PersonRisk2
                        // would be kept, whereas the disability-pension lookup above takes
                        // PersonRisk1 first.
                        if (RiskAndPensions.Instance.Risk2.PersonRisk1.Person != null && RiskAndPensions.Instance.Risk2.PersonRisk1.Person.Id == memberObject.Id)
                            risk = RiskAndPensions.Instance.Risk2.PersonRisk1;

                        if (RiskAndPensions.Instance.Risk2.PersonRisk2.Person != null && RiskAndPensions.Instance.Risk2.PersonRisk2.Person.Id == memberObject.Id)
                            risk = RiskAndPensions.Instance.Risk2.PersonRisk2;
                    }
                    if (risk == null)
                    {
                        // Thrown after this member's HouseholdMember was added to the local list
                        // but before any of their items is touched. Items already updated for
                        // earlier members stay in the working lists, and the public collections
                        // keep their previous contents.
                        throw new ApplicationException("No risk calculated");
                    }
                    {
                        // Each braced block fetches or creates one item keyed by this member's id
                        // and the item type, then overwrites its name and amounts from current
                        // data. Repeated rebuilds therefore refresh the same objects rather than
                        // adding duplicates.
                        var maternity = GetSimulationItem<MaternityIncomeSimulationItem>(memberObject.Id, memberObject.DisplayName);
                        maternity.Name = "mateřská, rodičovská";
                        maternity.Base = pensionXr.PensionValue;
                        maternity.PensionYear = pensionYear.Year;
                    }
                    {
                        var main = GetSimulationItem<MainIncomeSimulationItem>(memberObject.Id, memberObject.DisplayName);
                        main.Name = "hlavní příjem";
                        main.Base = memberProfile.IncomeMain;
                        main.PensionYear = pensionYear.Year;
                    }
                    {
                        var aux = GetSimulationItem<AuxIncomeSimulationItem>(memberObject.Id, memberObject.DisplayName);
                        aux.Name = "vedlejší příjem";
                        aux.Base = memberProfile.IncomeAux;
                        aux.PensionYear = pensionYear.Year;
                    }
                    {
                        var other = GetSimulationItem<OtherIncomeSimulationItem>(memberObject.Id, memberObject.DisplayName);
                        other.Name = "ostatní příjem";
                        other.Base = memberProfile.IncomeOther;
                        other.PensionYear = pensionYear.Year;
                    }
                    {
                        // The rent item gets no PensionYear, unlike the work income items.
                        var rent = GetSimulationItem<RentIncomeSimulationItem>(memberObject.Id, memberObject.DisplayName);
                        rent.Name = "příjem z pronájmu";
                        rent.Base = memberProfile.IncomeRent;
                    }
                    {
                        var pensionSimulationItem = GetSimulationItem<PensionSimulationItem>(memberObject.Id, memberObject.DisplayName);
                        pensionSimulationItem.Name = "starobní důchod";
                        pensionSimulationItem.PensionYear = pensionYear.Year;
                        pensionSimulationItem.Base = pensionXr.PensionValue;
                        pensionSimulationItem.PensionAge = pensionXr.PensionAge;
                    }
                    {
                        var risk1 = GetSimulationItem<DeathRiskSimulationItem>(memberObject.Id, memberObject.DisplayName);
                        // StartYear places the event in the year the member reaches StartAtAge:
                        // with StartAtAge 55 and a member aged 40, it is the current year plus 15.
                        risk1.StartYear = DateTime.Now.Year + (risk1.StartAtAge - member.AgeYears);
                        risk1.Name = "smrt";
                    }
                    {
                        var risk1 = GetSimulationItem<DisabilityRiskSimulationItem>(memberObject.Id, memberObject.DisplayName);
                        risk1.Base = risk.DisabilityPensionByState;
                        risk1.Degree = risk.DisabilityDegree.Value;
                        risk1.StartYear = DateTime.Now.Year + (risk1.StartAtAge - member.AgeYears);
                        risk1.Name = string.Format("invalidita st. {0}", risk1.Degree);
                        risk1.PensionYear = pensionYear.Year;
                    }
                    {
                        var risk1 = GetSimulationItem<InabilityRiskSimulationItem>(memberObject.Id, memberObject.DisplayName);
                        risk1.Base = risk.IncapacityByState;
                        risk1.StartYear = DateTime.Now.Year + (risk1.StartAtAge - member.AgeYears);
                        risk1.Name = "prac. neschopnost";
                    }
                    {
                        var pensionPayment = GetSimulationItem<PensionIncomeSimulationItem>(memberObject.Id, memberObject.DisplayName);
                        pensionPayment.PensionYear = pensionYear.Year;
                        // GetPension loads the member's contracts on every rebuild, so this base
                        // follows their current payments.
                        pensionPayment.Base = GetPension(member,household);
                        pensionPayment.Name = "spoření na penzi";
                    }
                    {
                        var life = GetSimulationItem<LifeIncomeSimulationItem>(memberObject.Id, memberObject.DisplayName);
                        life.Base = 123456789;
                        life.Name = "životní pojištění";
                    }
                }
                if (householdProfile.Children.Any(a => a.PersonVO.Id == memberObject.Id))
                {
                    // Children only get the study expense item, starting in the year they reach
                    // its StartAtAge.
                    var risk_child = GetSimulationItem<ChildExpenseRiskSimulationItem>(memberObject.Id, memberObject.DisplayName);
                    risk_child.StartYear = DateTime.Now.Year + (risk_child.StartAtAge - member.AgeYears);
                    risk_child.Name = "studium";
                }
            }

            {
                // A single household-wide expense item, keyed by the institution id rather than a
                // person id, with its base taken from the household's monthly expense.
                var expense = GetSimulationItem<ExpenseSimulationItem>(householdProfile.InstitutionId, "Rodina");
                expense.Name = "výdaje celkem";
                expense.Base = household.MonthlyExpense;
            }

            // Members are replaced in the existing collection between UnbindMembers and
            // BindMembers, so bound views see one Clear followed by adds in profile order.
            this.UnbindMembers();
            HouseholdMembers.Clear();
            members.ForEach(m => HouseholdMembers.Add(m));
            this.BindMembers();

            // Set before the graph is recomputed, so a Household change notification arrives while
            // MonthlyBalances still holds the previous months.
            Household = household;

            // The graph reads the working lists, not the snapshot lists assigned below.
            CalculateMonthlyGraph();


            // Each list is filtered by item type from a working list and sorted by SourceId then
            // Name, so one person's items stay together. Being new List instances, they always
            // raise change notifications.
            IncomeSimulations = incomeSimulations.Where(i => i is MainIncomeSimulationItem || i is AuxIncomeSimulationItem || i is OtherIncomeSimulationItem || i is MaternityIncomeSimulationItem || i is RentIncomeSimulationItem).OrderBy(i => i.SourceId).ThenBy(i => i.Name).ToList();
            PensionSimulations = incomeSimulations.Where(i => i is PensionSimulationItem).OrderBy(i => i.SourceId).ThenBy(i => i.Name).ToList();
            ExpenseSimulations = expenseSimulations.Where(i => i is ExpenseSimulationItem).OrderBy(i => i.SourceId).ThenBy(i => i.Name).ToList();
            ChildRiskSimulations = riskSimulations.Where(i => i is ChildExpenseRiskSimulationItem).OrderBy(i => i.SourceId).ThenBy(i => i.Name).ToList();
            DisabilityRiskSimulations = riskSimulations.Where(i => i is DisabilityRiskSimulationItem).OrderBy(i => i.SourceId).ThenBy(i => i.Name).ToList();
            InabilityRiskSimulations = riskSimulations.Where(i => i is InabilityRiskSimulationItem).OrderBy(i => i.SourceId).ThenBy(i => i.Name).ToList();
            DeathRiskSimulations = riskSimulations.Where(i => i is DeathRiskSimulationItem).OrderBy(i => i.SourceId).ThenBy(i => i.Name).ToList();
            PensionIncomeSimulations = incomeSimulations.Where(i => i is PensionIncomeSimulationItem).OrderBy(i => i.SourceId).ThenBy(i => i.Name).ToList();

        }

        /// <summary>
        /// Creates a PensionSummary for the member and loads contracts with the flag false. It then
        /// sums the current payments of the life, pension and investment parts and truncates to
        /// int: 1200.5 + 800 + 300.7 gives 2301.
        /// </summary>
        public int GetPension(HouseholdMember householdMember,Household household)
        {
            var pensionSummary = new PensionSummary.PensionSummary();
            pensionSummary.Household = household;
            pensionSummary.HouseholdMember = householdMember;
            pensionSummary.LoadContracts(false);
            return (int)(pensionSummary.Life.CurrentPayment+pensionSummary.Pension.CurrentPayment+pensionSummary.Investment.CurrentPayment);
        }

        /// <summary>
        /// Looks for an item of type T, or a subtype, with this source id in the working list
        /// chosen by T's base type. If none exists, it creates one, subscribes to it and appends
        /// it. The first instance only serves the type test and is discarded. Changed is subscribed
        /// once, at creation, so reused items are never subscribed twice.
        /// </summary>
        T GetSimulationItem<T>(Guid sourceId,string sourceName) where T:SimulationItem,new(){
            var simulationItem = default(T);
            List<SimulationItem> container = null;

            var obj = new T();
            if (obj is ExpenseSimulationItem)
            {
                container = expenseSimulations;
            }
            else if (obj is IncomeSimulationItem)
            {
                container = incomeSimulations;
            }
            else if (obj is RiskSimulationItem)
            {
                container = riskSimulations;
            }

            foreach (SimulationItem item in container)
            {
                if ((item is T) && (sourceId == item.SourceId))
                {
                    simulationItem = (T)item;
                    break;
                }
            }
            if (simulationItem == null)
            {
                simulationItem = new T();
                simulationItem.SourceId = sourceId;
                simulationItem.SourceName = sourceName;
                simulationItem.Changed += item_Changed;
                container.Add(simulationItem);
            }
            return simulationItem;

        }

        void item_Changed(object sender, SimulationItem.SimulationEventArgs e)
        {
            // Changes on inactive items are ignored unless the change is to IsActive itself, so
            // switching an item on or off always triggers a rebuild.
            if (((SimulationItem)sender).IsActive || e.ValueName == "IsActive")
                BuildHouseholdData();
        }
        void BindMembers()
        {
        }
        void UnbindMembers()
        {
        }


        private void CalculateMonthlyGraph()
        {
            // Starts from the first day of the current month and advances before computing, so the
            // first balance is for next month; 50 simulated years give 600 balances.
            monthlyBalances.Clear();
            DateTime current = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            int i = 0;
            {
                for (i = 0; i < SimulatedYears * 12; i++)
                {
                    current = current.AddMonths(1);
                    int income;
                    int expense;
                    var balance = new MonthlyBalance(current);
                    // The marker lists belong to the new balance and are filled in place by
                    // CalculateMonth.
                    this.CalculateMonth(current, out income, out expense,balance.ExpenseMarkerItems,balance.IncomeMarkerItems);
                    balance.MonthlyIncome = income;
                    balance.MonthlyExpense = expense;
                    monthlyBalances.Add(balance);
                }
            }

            for (int ii = monthlyBalances.Count - 1; ii >= i; ii--)
            {
                monthlyBalances.RemoveAt(ii);
            }

            // The axis maximum is the largest monthly income or expense plus 20%, so a peak of
            // 50000 gives 60000. Max throws on an empty sequence, so SimulatedYears must be at
            // least 1.
            MaximumGraphValue = monthlyBalances.Max(m => Math.Max(m.MonthlyIncome, m.MonthlyExpense)) * 1.2;
        }

        /// <summary>
        /// Totals one month. Risk items are evaluated first and record, per person, whether death,
        /// disability or inability is active; income items then read those flags. The dictionary
        /// lookups need each adult's death, disability, inability and maternity items, which
        /// Calculate creates together and in an order that places each flag before the item that
        /// reads it.
        /// </summary>
        private void CalculateMonth(DateTime date, out int income, out int expense,List<MarkerItem> expenseMarkerItems,List<MarkerItem> incomeMarkerItems)
        {
            income = 0;
            expense = 0;

            Dictionary<Guid, bool> mamaternityIncome = new Dictionary<Guid, bool>();
            Dictionary<Guid, bool> deaths = new Dictionary<Guid, bool>();
            Dictionary<Guid, bool> disabilityRisks = new Dictionary<Guid, bool>();
            Dictionary<Guid, bool> inabilityRisks = new Dictionary<Guid, bool>();
            foreach (var risk in riskSimulations)
            {
                int value;
                MarkerItem markerItem;
                risk.Calculate(date, out value, out markerItem);
                if (risk is DeathRiskSimulationItem){
                    deaths[risk.SourceId] = value>0;
                }else if(risk is DisabilityRiskSimulationItem)
                {
                    disabilityRisks[risk.SourceId] = value > 0;
                }
                else if (risk is InabilityRiskSimulationItem)
                {
                    inabilityRisks[risk.SourceId] = value > 0;
                }
                // A dead person's disability and inability items add nothing, and inability is
                // skipped while disability is active. Death items pass these checks, so their
                // markers go to the income side below, while their value is used only as a flag.
                if ((risk is DisabilityRiskSimulationItem || risk is InabilityRiskSimulationItem) && deaths[risk.SourceId]==true)
                    continue;
                if ((risk is InabilityRiskSimulationItem) && disabilityRisks[risk.SourceId] == true)
                    continue;
                // Child items add to expenses; every other risk item that gets this far puts its
                // marker on the income side.
                if (risk is ChildExpenseRiskSimulationItem){
                    expense += value;
                    if(markerItem!=null){
                        expenseMarkerItems.Add(markerItem);
                    }
                }

                else
                {
                    if (markerItem != null)
                    {
                        incomeMarkerItems.Add(markerItem);
                    }
                }
                // Disability and inability amounts count as replacement income.
                if ((risk is InabilityRiskSimulationItem ||
                     risk is DisabilityRiskSimulationItem))
                    income += value;
            }

            foreach (var expenseSimulation in expenseSimulations)
            {
                int value;
                MarkerItem markerItem;
                expenseSimulation.Calculate(date, out value, out markerItem);
                expense += value;
                if (markerItem != null)
                {
                    expenseMarkerItems.Add(markerItem);
                }
            }
            foreach (var incomeSimulation in incomeSimulations)
            {
                int value;
                MarkerItem markerItem;
                incomeSimulation.Calculate(date, out value, out markerItem);
                if (incomeSimulation is MaternityIncomeSimulationItem)
                    mamaternityIncome[incomeSimulation.SourceId] = value>0;
                // Main, other and aux work income stop while the person is on maternity, dead,
                // disabled or unable to work. Rent, pension savings and life items are not
                // affected by these flags.
                if (
                    (incomeSimulation is MainIncomeSimulationItem 
                    || incomeSimulation is OtherIncomeSimulationItem
                    || incomeSimulation is AuxIncomeSimulationItem)
                    &&
                    (mamaternityIncome[incomeSimulation.SourceId]
                     ||
                    deaths[incomeSimulation.SourceId]
                    ||
                     disabilityRisks[incomeSimulation.SourceId]
                    ||
                     inabilityRisks[incomeSimulation.SourceId]))
                    continue;
                // The state pension stops only on death.
                if( incomeSimulation is PensionSimulationItem && deaths[incomeSimulation.SourceId])
                    continue;
                income += value;
                if (markerItem != null)
                {
                    incomeMarkerItems.Add(markerItem);
                }
            }
        }


        #region IDisposable Members

        public void Dispose()
        {
            this.UnbindMembers();
        }

        #endregion IDisposable Members

        public IEnumerable<int> SimulatedYearsList
        {
            // Offers 100 choices, from 5 through 104 years.
            get { return Enumerable.Range(5,100).ToArray(); }
        }

        /// <summary>
        /// Default horizon of 50 years, which is 600 monthly balances.
        /// </summary>
        private int simulatedYears = 50;
        public int SimulatedYears
        {
            get { return simulatedYears; }
            set
            {
                if (simulatedYears == value)
                {
                    return;
                }
                this.RaiseAndSetIfChanged(ref simulatedYears, value);
                RaisePropertyChanged("SimulatedYears");
            }
        }

        /// <summary>
        /// Working lists that own every simulation item. GetSimulationItem fills them,
        /// CalculateMonth reads them, and items persist across rebuilds until Clear.
        /// </summary>
        readonly List<SimulationItem> incomeSimulations = new List<SimulationItem>();
        readonly List<SimulationItem> expenseSimulations = new List<SimulationItem>();
        readonly List<SimulationItem> riskSimulations = new List<SimulationItem>();

        /// <summary>
        /// Empties the working lists and the four risk snapshot lists, so the next rebuild creates
        /// fresh items with new Changed subscriptions; the income, pension and expense snapshots
        /// are replaced only on that rebuild.
        /// </summary>
        public void Clear()
        {
            expenseSimulations.Clear();
            incomeSimulations.Clear();
            deathRisk.Clear();
            disabilityRisk.Clear();
            childRisk.Clear();
            _inabilityRiskSimulations.Clear();
            riskSimulations.Clear();
        }
    }
}
