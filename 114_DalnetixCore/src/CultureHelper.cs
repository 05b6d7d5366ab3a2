/*
 * Holds a process-wide, replaceable culture provider; reading it before any assignment lazily
 * installs a default that reports the calling thread's current culture.
 */
using System.Globalization;
using System.Threading;

namespace Dalnetix.Core
{
    public class CultureHelper
    {
        private static ICultureProvider _cultureProvider;

        private CultureHelper()
        { }

        public static ICultureProvider CultureProvider
        {
            // Setting null makes the next read create a fresh default provider.
            get { return _cultureProvider ?? (_cultureProvider = new SimpleCultureProvider()); }
            set { _cultureProvider = value; }
        }
    }

    public class SimpleCultureProvider : ICultureProvider
    {
        public CultureInfo CurrentCulture
        {
            get { return Thread.CurrentThread.CurrentCulture; }
        }
    }
}
