/*
 * Holds the rows of the life-insurance coverage chart and the three totals shown beside it. The
 * constructor gives each of the fifteen coverage rows its display name and adds them to GraphItems
 * in a fixed order. It then adds the current, optimal and offered totals to TotalGraphValues.
 * LifeSummary.Set later writes percentages into these same objects, and SummaryItem carries the
 * variant list and selection that LifeSummary.LoadContracts fills.
 */
using System.Collections.ObjectModel;
using Dalnetix.Consulting.Presentation.PensionSummary;

namespace Dalnetix.Consulting.Presentation.LifeSummary;

public class LifeModel
{
    /// <summary>
    /// Filled once in the constructor; its order is the order of the chart rows, grouped as death,
    /// disability, incapacity, injury, then serious disease and hospital stay.
    /// </summary>
    private ObservableCollection<LifeItem> graphItems = new();
    private List<LifeItem> totalSeries = new();

    /// <summary>
    /// These use TotalPercentLifeItem, whose marker adds all three values. LifeSummary.Set writes
    /// only one value into each total and leaves the other two at 0, so each marker shows just that
    /// one.
    /// </summary>
    private LifeItem total = new TotalPercentLifeItem();
    private LifeItem totalOffered = new TotalPercentLifeItem();
    private LifeItem totalOptimal = new TotalPercentLifeItem();

    private LifeItem deathIllness = new();
    private LifeItem deathInjury = new();
    private LifeItem deathAccident = new();

    private LifeItem disabilityDegree = new();
    private LifeItem disabilityIllness = new();
    private LifeItem disabilityInjury = new();
    
    private LifeItem inabilityUpTo15d = new();
    private LifeItem inabilityUpTo1m = new();
    private LifeItem inabilityUpTo2m = new();
    private LifeItem inabilityRiskPreg = new();
    
    private LifeItem injuryPermanent = new();
    private LifeItem injuryDailyCompensation = new();
    private LifeItem injuryBodyDamage = new();
    
    private LifeItem seriousDisease = new();
    private LifeItem hospitalization = new();
    
    /// <summary>
    /// Holds the available variants and the selected one, which LifeSummary.LoadContracts rebuilds
    /// unless it is asked to keep them.
    /// </summary>
    private PensionSummary.SummaryItem summaryItem = new();



    /// <summary>
    /// GraphItems holds the instances present at construction. A row assigned later through one of
    /// the setters below is not in this collection.
    /// </summary>
    public ObservableCollection<LifeItem> GraphItems => graphItems;

    public List<LifeItem> TotalGraphValues => totalSeries;

    public LifeItem TotalCurrent => total;

    public LifeItem TotalOffered => totalOffered;

    public LifeItem TotalOptimal => totalOptimal;

    public LifeItem DeathIllness => deathIllness;
    public LifeItem DeathInjury { get => deathInjury; set => deathInjury = value; }
    public LifeItem DeathAccident { get => deathAccident; set => deathAccident = value; }
    
    public LifeItem DisabilityDegree { get => disabilityDegree; set => disabilityDegree = value; }
    public LifeItem DisabilityIllness { get => disabilityIllness; set => disabilityIllness = value; }
    public LifeItem DisabilityInjury { get => disabilityInjury; set => disabilityInjury = value; }
    
    public LifeItem InabilityUpTo15d { get => inabilityUpTo15d; set => inabilityUpTo15d = value; }
    public LifeItem InabilityUpTo1m { get => inabilityUpTo1m; set => inabilityUpTo1m = value; }
    public LifeItem InabilityUpTo2m { get => inabilityUpTo2m; set => inabilityUpTo2m = value; }
    public LifeItem InabilityRiskPreg { get => inabilityRiskPreg; set => inabilityRiskPreg = value; }
    
    public LifeItem InjuryPermanent { get => injuryPermanent; set => injuryPermanent = value; }
    public LifeItem InjuryDailyCompensation { get => injuryDailyCompensation; set => injuryDailyCompensation = value; }
    public LifeItem InjuryBodyDamage { get => injuryBodyDamage; set => injuryBodyDamage = value; }
    
    public LifeItem SeriousDisease { get => seriousDisease; set => seriousDisease = value; }
    public LifeItem Hospitalization { get => hospitalization; set => hospitalization = value; }

    public SummaryItem SummaryItem => summaryItem;

    /// <summary>
    /// Display names are set before the rows are added, but the order does not matter: the
    /// collections hold references to the same objects.
    /// </summary>
    public LifeModel()
    {
        DeathIllness.DisplayName = "Smrt - nemoc";
        DeathInjury.DisplayName = "Smrt - úraz";
        DeathAccident.DisplayName = "Smrt - nehoda";

        DisabilityDegree.DisplayName = "Invalidita - stupeň";
        DisabilityIllness.DisplayName = "Invalidita - nemoc";
        DisabilityInjury.DisplayName = "Invalidita - úraz";

        InabilityUpTo15d.DisplayName = "Prac. neschopnost - od 15. dne";
        InabilityUpTo1m.DisplayName = "Prac. neschopnost - od 1. měsíce";
        InabilityUpTo2m.DisplayName = "Prac. neschopnost - od 2. měsíce";
        InabilityRiskPreg.DisplayName = "Prac. neschopnost - rizikové těhotenství";

        InjuryPermanent.DisplayName = "Úraz - trvalé následky";
        InjuryDailyCompensation.DisplayName = "Úraz - denní odškodné";
        InjuryBodyDamage.DisplayName = "Úraz - tělesné poškození";

        SeriousDisease.DisplayName = "Vážná onemocnění";
        Hospitalization.DisplayName = "Pobyt v nemocnici";

        graphItems.Add(DeathIllness);
        graphItems.Add(DeathInjury);
        graphItems.Add(DeathAccident);

        graphItems.Add(DisabilityDegree);
        graphItems.Add(DisabilityIllness);
        graphItems.Add(DisabilityInjury);

        graphItems.Add(InabilityUpTo15d);
        graphItems.Add(InabilityUpTo1m);
        graphItems.Add(InabilityUpTo2m);
        graphItems.Add(InabilityRiskPreg);

        graphItems.Add(InjuryPermanent);
        graphItems.Add(InjuryDailyCompensation);
        graphItems.Add(InjuryBodyDamage);

        graphItems.Add(SeriousDisease);
        graphItems.Add(Hospitalization);

        // The order is current, optimal, offered, and each display name is set right after its
        // item is added.
        totalSeries.Add(TotalCurrent);
        TotalCurrent.DisplayName = "Aktuální stav";
        totalSeries.Add(TotalOptimal);
        TotalOptimal.DisplayName = "Optimum";
        totalSeries.Add(TotalOffered);
        TotalOffered.DisplayName = "Návrh";
    }
}

internal class LifeProductGroup
{
}
