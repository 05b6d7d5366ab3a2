/*
 * Evaluates Spring.NET expressions against objects. Module settings can swap in a configured
 * expression when the requested text matches a setting's key and the setting's context equals the
 * object's type name. HelperSettingsProvider builds that key-to-expression dictionary from the
 * "spring-expressions" section, and SpringHelper reads it through the provider. Each parse is
 * cached, and any failure is logged and returns null.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.ModuleSettings;
using Serilog;
using Spring.Expressions;

namespace Dalnetix.Common.Helpers
{
    public class HelperSettingsDto
    {
        public required Dictionary<string, SpringExpression> SpringExpressions { get; set; }
    }

    public class SpringExpression
    {
        public string Key { get; set; }
        public string Expression { get; set; }
        public string Context { get; set; }
    }

    public class HelperSettingsProvider : BaseSettingsProvider<HelperSettingsDto>
    {
        /// <summary>
        /// Key prefixes the web configuration (SpringFluentConfig.WarehouseEnumsHelpers) hands in; nothing reads them yet.
        /// </summary>
        public IList<string> CustomPrefixes { get; set; }

        public HelperDao HelperDao { get; set; }

        public override HelperSettingsDto ParseSettings(ModuleSetting ms)
        {
            // Each setting entry becomes a SpringExpression indexed by its "key" value, holding
            // that entry's "expression" and "context" strings.
            var springExpressions = ms.GetDictionaryOfDictionary("spring-expressions", "key")
                .ToDictionary(x => x.Key, x => new SpringExpression
                {
                    Key = x.Key,
                    Expression = x.Value["expression"],
                    Context = x.Value["context"]
                });
            return new HelperSettingsDto
            {
                SpringExpressions = springExpressions
            };
        }
    }

    public class SpringHelper
    {
        private static readonly ILogger Log = global::Serilog.Log.ForContext<SpringHelper>();
        private readonly HelperSettingsProvider _helperSettingsProvider;

        private readonly Dictionary<string, IExpression> _expressions = new();

        public SpringHelper(HelperSettingsProvider helperSettingsProvider)
        {
            _helperSettingsProvider = helperSettingsProvider;
        }

        public object? GetValueByExpressionEvaluator(object dto, string expression, IDictionary<string, object>? variables = null)
        {
            try
            {
                IExpression? e;
                // The cache key joins the dto's simple type name and the expression text, so an
                // Order dto with "Total" gives "Order\nTotal".
                var cacheKey = dto?.GetType().Name + "\n" + expression;
                // The lock covers lookup, parse and insert together, so two callers cannot both
                // Add the same key. Evaluation below runs outside it.
                lock (this)
                {
                    if (!_expressions.TryGetValue(cacheKey, out e))
                    {
                        // For a setting with key "price" and context "Order", an Order dto
                        // evaluates the configured expression. Any other type parses the literal
                        // text "price".
                        if (_helperSettingsProvider.Settings.SpringExpressions.TryGetValue(expression, out var springExpression)
                            && springExpression.Context == dto.GetType().Name)
                        {
                            e = Expression.Parse(springExpression.Expression);
                        }
                        else
                        {
                            e = Expression.Parse(expression);    
                        }
                        // The cache key combines the dto's simple type name with the expression
                        // text, so each dto type keeps its own parse.
                        _expressions.Add(cacheKey, e);       
                    }
                }

                // Without caller variables, evaluation gets an empty dictionary.
                return e.GetValue(dto, variables ?? new Dictionary<string, object>());
            }
            catch (System.Exception ex)
            {
                // A parse that threw was never cached, so the same call parses again next time. A
                // null return cannot be told apart from an expression that evaluates to null.
                Log.Error(ex, "Evaluating expression '{expression}' failed", expression);
                return null;
            }
        }
    }
}
