/*
 * Recalculates transfer orders from spreadsheet-style formulas held in the active
 * TRANSFERORDERS_SETTINGS module setting. LoadSetting reads the order-level and item-level
 * formulas from that XML and rewrites them into Spring expression syntax through FormulaItem. It
 * also inlines references to item columns and parses each formula into an assignment expression,
 * grouped by FSM type with the empty key holding the general set. The resulting dictionary is
 * cached under one key for six hours and shared by every call. Calculate picks a set by the order
 * template's FSM type, runs the item expressions over every item and then the order expressions on
 * the order, and logs failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using Spring.Core.TypeResolution;
using Spring.Expressions;

namespace Dalnetix.TransferOrder.Common
{
    public class ZalrolinESCalculator : BaseCalculator
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ZalrolinESCalculator>();

        /// <summary>
        /// Item properties computed only so that other formulas can inline them. AddExpression
        /// never turns them into setters, but their formulas are still substituted into other
        /// formulas during LoadSetting.
        /// </summary>
        private static readonly string[] VirtualProperties = {
            "FacturalSum", "LeftInVirtualWarehouse", "SubSum", "ReturnSubSum", "Cost", "FreePiecesFromReturn",
            "AveragePriceBrutto", "AveragePrice", "LastButOnePriceBrutto", "HistoricalPrices", "LastButOnePrice",
            "MaximalDiscount", 
        };

        /// <summary>
        /// Order summaries that are discarded as the XML is read, so they are neither inlined nor
        /// assigned.
        /// </summary>
        private static readonly string[] VirtualSummaries = {
            "Summary_TotalFidelizPercentage_Campaign",
            "Summary_TotalDiscountPercentage_FromCalculator",
            "Summary_TotalDiscountPercentage_FromCalculator",
            "Summary_PointsLeft",
            "Summary_TotalDiscount_Campaign",
        };

        public ZalrolinESCalculator(IDao<ModuleSetting> msDao, ICacheService cacheService)
        {
            _msDao = msDao;
            _cacheService = cacheService;
            
            // Lets parsed expressions resolve the Math.Truncate and Math.Round calls that
            // ConvertFormula writes into formulas.
            TypeRegistry.RegisterType(typeof(Math));
        }

        /// <summary>
        /// Mutates and returns the same order instance. Any failure is logged at error level,
        /// including a missing setting or no general formulas thrown out of LoadSetting, and
        /// assignments that already ran stay in place.
        /// </summary>
        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            try
            {
                var list = LoadSetting();
                // Specific sets already carry the general expressions for the properties they lack
                // (see MergeDefaults), so either branch yields a complete set.
                var sets = list.ContainsKey(order.Template.FSMTypeKey) ? list[order.Template.FSMTypeKey] : list[string.Empty];
                    
                // Expressions form the outer loop, so each item expression is applied to every
                // item before the next one starts. A failure on one item is logged and the other
                // items still run.
                foreach (var expr in sets.ItemSetters)
                foreach (var item in order.Items)
                {
                    try
                    {
                        // Each expression is an assignment of the form Property=formula, so
                        // evaluating it writes the result into the item and the return value is
                        // not needed.
                        expr.Value.GetValue(item);
                    }
                    catch (Exception e)
                    {
                        Log.Warning(e, "Unable to calculate expression for {Property} at {FsmType} for {ItemId}",
                            expr.Key, order.FSMType.Key, item.Id);
                    }
                }
                
                // Order expressions run only after all item expressions and are evaluated against
                // the order itself, so Items inside a formula is the order's item collection.
                foreach (var expr in sets.Setters)
                    try
                    {
                        expr.Value.GetValue(order);
                    }
                    catch (Exception e)
                    {
                        Log.Warning(e, "Unable to calculate expression for {Property} at {FsmType} for {Id}",
                            expr.Key, order.FSMType.Key, order.Id);
                    }
            }
            catch (Exception e)
            {
                Log.Error(e, "Unhandled error in calculator");
            }

            return order;
        }

        private const string CacheKey = "ZalrolinESCalculator_Setting";

        private readonly IDao<ModuleSetting> _msDao;

        private readonly ICacheService _cacheService;

        /// <summary>
        /// On a cache miss the dictionary is rebuilt and cached, so edits to the setting take
        /// effect only once the cached entry is gone. A missing setting or list element makes First
        /// throw, nothing is cached, and the next call tries again.
        /// </summary>
        private Dictionary<string, WinExpressions> LoadSetting()
        {
            Dictionary<string, WinExpressions> dict;

            if ((dict = _cacheService.Get<Dictionary<string, WinExpressions>>(CacheKey)) == null)
            {
                var doc = _msDao.GetActive().First(x => x.Key == "TRANSFERORDERS_SETTINGS").Data;
                
                // Distinct keeps the first entry for each FSM type and property pair, because
                // FormulaItem equality ignores the formula.
                var list = doc.Descendants("summaries-visible-by-fsm-type-list").First()
                        .Descendants("item")
                        .Select(FormulaItem.CreateOrder)
                        .Where(i => i != null && !VirtualSummaries.Contains(i.Property))
                        .Distinct()
                        .ToList();

                var items = doc.Descendants("columns-visible-for-FSM-Type").First()
                        .Descendants("item")
                        .Select(FormulaItem.CreateItem)
                        .Where(i => i != null)
                        .Distinct()
                        .ToList();
                
                // Defaults are added before inlining, so they can be substituted into configured
                // formulas. A configured general entry for the same property takes precedence over
                // the default.
                FormulaItem.AddDefaults(items);

                // Full passes repeat until one makes no substitution, so chains resolve: when A
                // uses [B] and B uses [C], the [C] carried into A is replaced in the same pass or
                // a later one.
                bool repeat = true;
                // add items for referenced properties
                while (repeat)
                {
                    repeat = false;
                    
                    foreach (var toBeReplaced in items)
                    {
                        string propName = $"[{toBeReplaced.Property}]";
                        
                        foreach (var item in list.Union(items))
                        {
                            if (item.Equals(toBeReplaced))
                                continue;
                            
                            // A reference is filled only from the same FSM type or from a general
                            // formula, so type-specific formulas never reach other types or
                            // general formulas.
                            if (item.FsmType?.Equals(toBeReplaced.FsmType) == true
                                || toBeReplaced.FsmType == null)
                                
                            if (item.Formula.Contains(propName))
                            {
                                // When the referring formula's FSM type has its own override of
                                // the referenced property, the general version is passed over so
                                // that the override gets inlined.
                                if (item.FsmType != null && toBeReplaced.FsmType == null &&
                                    items.Any(x => x.FsmType == item.FsmType && x.Property == toBeReplaced.Property))
                                    // skip item in case we haven't replaced general which would mess it up
                                    continue;
                                
                                repeat = true;

                                // Parentheses keep precedence: [A]/2, where A is [B]+[C], becomes
                                // ([B]+[C])/2 and not [B]+[C]/2.
                                item.Formula = item.Formula.Replace(propName, $"({toBeReplaced.Formula})");
                            }
                        }
                    }
                }

                // replace everything else unknown in the expressions with the current property - which is expected to be replaced by outer expression
                foreach (var item in list)
                {
                    var reg = new Regex(@"\[(\w+)]");
                    foreach (Match m in reg.Matches(item.Formula))
                    {
                        // Item formulas are looked up FSM-specific first, then general. With the
                        // default SubSum, Items.!{[SubSum]}.sum() becomes
                        // Items.!{[Price]*[Pieces]}.sum(), which is computed per item inside the
                        // projection.
                        var proprtyName = m.Groups[1].Value;
                        // fsmtype specific first
                        var repl = (items.FirstOrDefault(x => x.FsmType == item.FsmType && x.Property == proprtyName) ??
                                   // fallback to general
                                   items.FirstOrDefault(x => string.IsNullOrEmpty(x.FsmType) && x.Property == proprtyName))?.Formula ??
                                   $"[{proprtyName}]";
                        
                        item.Formula = item.Formula.Replace(m.Value, repl);
                    }
                }

                dict = new Dictionary<string, WinExpressions>();

                foreach (var item in list) AddExpression(item, dict, x => x.Setters);

                foreach (var item in items) AddExpression(item, dict, x => x.ItemSetters);

                // Indexing the empty key throws when no general formula was parsed. Calculate logs
                // that error and nothing is cached.
                MergeDefaults(dict.Values, dict[string.Empty]);

                _cacheService.Add(dict, CacheKey, DateTimeOffset.Now.AddHours(6));
            }

            return dict;
        }
       
        /// <summary>
        /// The parsed assignments for one FSM type, keyed by target property: Setters run on the
        /// order and ItemSetters on each item.
        /// </summary>
        class WinExpressions
        {
            public Dictionary<string, IExpression> Setters { get; } = new Dictionary<string, IExpression>();

            public Dictionary<string, IExpression> ItemSetters { get; } = new Dictionary<string, IExpression>();
        }
        
        private static void MergeDefaults(IEnumerable<WinExpressions> list, WinExpressions defaults)
        {
            foreach (var expr in list)
            {
                MergeDefaults(expr.Setters, defaults.Setters);
                MergeDefaults(expr.ItemSetters, defaults.ItemSetters);
            }
        }

        /// <summary>
        /// Adds general expressions only for keys the specific set lacks, so type-specific formulas
        /// win. The same expression instances end up shared between sets.
        /// </summary>
        private static void MergeDefaults(Dictionary<string, IExpression> list, Dictionary<string, IExpression> defaults)
        {
            foreach (var key in defaults.Keys)
            {
                if (!list.ContainsKey(key)) list.Add(key, defaults[key]);
            }
        }

        /// <summary>
        /// Virtual properties are skipped, as are unparsable formulas, which get a warning. Add
        /// cannot hit a duplicate key, because both source lists are de-duplicated on FSM type and
        /// property and AddDefaults checks Contains first.
        /// </summary>
        private static void AddExpression(FormulaItem item, IDictionary<string, WinExpressions> dict,
            Func<WinExpressions, Dictionary<string, IExpression>> collection)
        {
            if (VirtualProperties.Contains(item.Property))
                return;
            
            IExpression expr;
            string type;
            
            try
            {
                expr = item.GetExpression();
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Unable to parse {Formula} for {Property} at {FsmType}", item.Formula, item.Property,
                    item.FsmType);
                return;
            }

            type = item.FsmType ?? string.Empty;

            if (!dict.ContainsKey(type)) dict.Add(type, new WinExpressions());

            collection(dict[type]).Add(item.Property, expr);
        }

        private class FormulaItem
        {
            public string FsmType;
            public string Property;
            public string Formula;

            public static FormulaItem CreateOrder(XElement el)
            {
                return Create(el, "FSMType", "property", "grid-formula");
            }

            public static FormulaItem CreateItem(XElement el)
            {
                return Create(el, "key", "value", "formula");
            }

            /// <summary>
            /// Returns null when the formula or property is missing or empty. An empty FSM type
            /// becomes null, so general entries compare equal whichever form the XML used.
            /// </summary>
            private static FormulaItem Create(XElement el, string fsmTypeAttr, string propertyAttr, string formulaAttr)
            {
                var formula = el.Attribute(formulaAttr)?.Value;

                if (string.IsNullOrEmpty(formula))
                    return null;

                var property = el.Attribute(propertyAttr)?.Value;

                if (string.IsNullOrEmpty(property))
                    return null;

                var fsmType = el.Attribute(fsmTypeAttr)?.Value;

                if (fsmType == string.Empty)
                    fsmType = null;

                return new FormulaItem()
                {
                    FsmType = fsmType,
                    Formula = ConvertFormula(formula),
                    Property = property
                };
            }

            /// <summary>
            /// Whitespace is stripped first so that the patterns can assume there is none. For
            /// example, round((([FidelDiscount]/100) *  [Pieces]),0,0) becomes
            /// Math.Round((([FidelDiscount]/100)*[Pieces])). The argument patterns exclude commas,
            /// so a call whose argument contains a comma is left unconverted.
            /// </summary>
            private static string ConvertFormula(string formula)
            {
                formula = Regex.Replace(formula, @"\s+", "");

                formula = formula
                    .Replace("//grdMain/ToValuesInGroups/Products/", "")
                    .Replace("<>", "!=")
                    .Replace("'", "")
                    .Replace("NULL()", "null");

                formula = Regex.Replace(formula, @"rounddown\(([\w\d/*+\-.<=>\[\]\(\)]+),0\)", "Math.Truncate($1)",
                    RegexOptions.IgnoreCase);

                formula = Regex.Replace(formula, @"round\(([\w\d/*+\-.<=>\[\]\(\)]+),0,0\)", "Math.Round($1)",
                    RegexOptions.IgnoreCase);

                // A column sum becomes a Spring projection over Items followed by sum(), so
                // sum([X]) yields Items.!{[X]}.sum().
                formula = Regex.Replace(formula, @"sum\((\[\w+])\)", "Items.!{$1}.sum()",
                    RegexOptions.IgnoreCase);

                formula = Regex.Replace(formula, @"and\(([\w\(\[\])<!=>]+),([\w\(\[\])<!=>]+)\)", "$1 and $2",
                    RegexOptions.IgnoreCase);

                formula = Regex.Replace(formula, @"len\((\[\w+])\)", "($1==null?0:$1.Length)", RegexOptions.IgnoreCase);

                // This has to run before ReplaceIf, which would otherwise turn the pattern into a
                // conditional.
                formula = Regex.Replace(formula, @"if\(iserror\(\[(\w+)\]\),0,\[\w+\]\)", "[$1]", RegexOptions.IgnoreCase);

                formula = ReplaceIf(formula);

                return formula;
            }

            /// <summary>
            /// GetExpression matches the keys case-insensitively. Pieces2 is read through a null
            /// check, so a missing value counts as 0.
            /// </summary>
            private static readonly Dictionary<string, string> ItemPropMap = new Dictionary<string, string>
            {
                {"Pieces", "Amount"},
                {"Price", "UnitPrice"},
                {"FidelDiscount", "DiscountNoleg"},
                {"Pieces2", IsNull("Pieces2")},
            };

            private static string IsNull(string property) => $"({property}==null?0:{property})";

            /// <summary>
            /// Turns each if(c,a,b) into ((c)?(a):(b)). The recursion converts everything after the
            /// current if( first, so commas of nested ifs are already gone. Trace: if(x&gt;1,2,3)
            /// becomes ((x&gt;1)?(2):(3)).
            /// </summary>
            private static string ReplaceIf(string formula)
            {
                int start = formula.IndexOf("if(", StringComparison.InvariantCultureIgnoreCase);

                if (start < 0)
                    return formula;

                formula = formula.Substring(0, start) + ReplaceIf(formula.Substring(start + 2));
                // The letters of if are dropped and its '(' is kept. A second '(' opens the
                // condition group, and scanning starts inside it at depth 1.
                formula = formula.Insert(++start, "(");

                int open = 1;
                bool first = true;
                
                for (start += 1; start < formula.Length; start++)
                {
                    switch (formula[start])
                    {
                        case '(':
                            open++;
                            break;
                        case ')':
                            open--;

                            if (open == 0)
                                return formula.Insert(start, ")");
                            break;
                        case ',':
                            // Only depth-1 commas separate this call's arguments: the first closes
                            // the condition and opens the true branch, the second opens the false
                            // branch, and start skips the inserted characters.
                            if (open == 1)
                            {
                                formula = formula
                                    .Remove(start, 1)
                                    .Insert(start, first ? ")?(" : "):(")
                                    ;
                                
                                start += 2;
                                first = false;
                            }

                            break;
                    }
                }

                // Reached when the call's closing parenthesis never appears; the formula is returned
                // unbalanced, so it is rejected by the parse check in AddExpression.
                return formula;
            }

            /// <summary>
            /// Identity is the FSM type plus the property, and GetHashCode hashes the same pair.
            /// Distinct, Union, Contains and the self-skip in LoadSetting all rely on this.
            /// </summary>
            private bool Equals(FormulaItem other)
            {
                return string.Equals(FsmType, other.FsmType) && string.Equals(Property, other.Property);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj.GetType() != this.GetType()) return false;
                return Equals((FormulaItem) obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    return ((FsmType != null ? FsmType.GetHashCode() : 0) * 397) ^
                           (Property != null ? Property.GetHashCode() : 0);
                }
            }

            public override string ToString()
            {
                return $"{FsmType}.{Property} = {Formula}";
            }

            /// <summary>
            /// A type-specific entry does not block a default; only a general entry for the same
            /// property does.
            /// </summary>
            public static void AddDefaults(ICollection<FormulaItem> product)
            {
                var items = new List<FormulaItem>
                {
                    new FormulaItem {Property = "TotalPieces", Formula = "[Pieces]+[FreePieces]"},
                    new FormulaItem {Property = "FreePieces", Formula = "round((([FidelDiscount]/100) *  [Pieces]),0,0)"},

                    new FormulaItem
                    {
                        Property = "TotalDiscount",
                        Formula = "[Price]* ([FreePieces] +  [Pieces] * [Discount]/100) + [CashDiscount]"
                    },
                    new FormulaItem
                    {
                        Property = "TotalNetProfit",
                        Formula =
                            "[Price] * ((1-[Discount]/100)*[Pieces] - round((([FidelDiscount]/100) * [Pieces]),0,0)) - [CashDiscount]"
                    },
                    new FormulaItem {Property = "SubSum", Formula = "[Price] *  [Pieces]"},
                    new FormulaItem {Property = "FacturalSum", Formula = "[pieces] * [price] * (1 -  ([discount]/100) )"},
                    new FormulaItem {Property = "ReturnSubSum", Formula = "[returnpieces] * [price]"},

                    new FormulaItem {Property = "AveragePriceBrutto", Formula = "[AveragePrice] * [ReturnPieces]"},
                    new FormulaItem
                        {Property = "FreePiecesFromReturn", Formula = "round((([FidelDiscount] /100)* [ReturnPieces]),0,0)"},
                    new FormulaItem {Property = "LastButOnePriceBrutto", Formula = "[LastButOnePrice] * [ReturnPieces]"},
                    new FormulaItem {Property = "Cost", Formula = "[CostPrice] *  [Pieces]"},
                };

                foreach (var item in items)
                    if (!product.Contains(item))
                    {
                        item.Formula = ConvertFormula(item.Formula);
                        product.Add(item);
                    }
            }

            /// <summary>
            /// Strips the brackets and renames columns through ItemPropMap, so [X]=[Price]*[Pieces]
            /// becomes X=UnitPrice*Amount. Parse throws on bad syntax, and AddExpression catches
            /// that.
            /// </summary>
            public IExpression GetExpression()
            {
                var expr = $"[{Property}]={Formula}";
                
                var reg = new Regex(@"\[(\w+)]");
                foreach (Match m in reg.Matches(expr))
                {
                    var propName = m.Groups[1].Value;
                    var repl = ItemPropMap.FirstOrDefault(x => x.Key.Equals(propName, StringComparison.InvariantCultureIgnoreCase)).Value;
                    
                    expr = expr.Replace(m.Value, repl ?? propName);
                }

                return Expression.Parse(expr);
            }
        }
    }
}
