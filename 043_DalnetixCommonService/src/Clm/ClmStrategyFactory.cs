/*
 * Resolves a CLM strategy of type T from the service locator by name. It falls back to a default
 * name when the requested one cannot be resolved and throws InvalidOperationException when neither
 * resolves. Resolve turns blank keys and any locator exception into null, so Get treats both as
 * not found.
 */
using Dalnetix.Common.Service.Contract.Clm;
using Dalnetix.Core.ServiceLocator;
using Serilog;
using System;

namespace Dalnetix.Common.Service.Clm
{
    /// <summary>
    /// Resolvuje CLM strategie (cislovani verzi, generovani job kodu)
    /// z kontejneru. Klic je retezec se spadnutim na default.
    /// </summary>
    public class ClmStrategyFactory : IClmStrategyFactory
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ClmStrategyFactory>();

        public T Get<T>(string key, string defaultKey) where T : class
        {
            var strategy = Resolve<T>(key);
            if (strategy != null)
            {
                return strategy;
            }

            // The fallback runs when the key is blank or differs from defaultKey, ignoring case.
            // Key "x" with default "y" logs a warning and tries "y". A key equal to the default
            // throws at once instead of repeating the failed lookup.
            if (string.IsNullOrWhiteSpace(key)
                || !string.Equals(key, defaultKey, StringComparison.OrdinalIgnoreCase))
            {
                Log.Warning("CLM strategy bean {Key} nenalezen, padam na vychozi {Default}", key, defaultKey);
                strategy = Resolve<T>(defaultKey);
                if (strategy != null)
                {
                    return strategy;
                }
            }

            throw new InvalidOperationException(
                $"CLM strategy bean nenalezen ani pod klicem '{key}', ani pod vychozim '{defaultKey}'.");
        }

        private static T Resolve<T>(string key) where T : class
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                return null;
            }

            try
            {
                return Locator.Get<T>(key);
            }
            catch (Exception ex)
            {
                // Lookup failures are logged only at Debug; the warning comes from Get.
                Log.Debug(ex, "CLM strategy bean {Key} se nepodarilo resolvnout", key);
                return null;
            }
        }
    }
}
