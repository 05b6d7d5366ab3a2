/*
 * Holds one instance of T for each closed generic type, built once by the static constructor
 * through Activator, so T needs a public parameterless constructor.
 */
using System;

namespace welvolor.Common.Utils
{
    public class Singleton<T> where T : class
    {
        private static readonly T instance;

        static Singleton()
        {
            instance = (T)Activator.CreateInstance(typeof(T));
        }

        public static T Instance
        {
            get
            {
                return instance;
            }
        }
    }

}
