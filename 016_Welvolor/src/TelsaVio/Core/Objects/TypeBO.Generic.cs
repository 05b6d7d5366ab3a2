using System;
using System.Collections.Generic;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Type Business Object
    /// </summary>
    /// <typeparam name="T">Value Type</typeparam>
    public class TypeBO<T> : TypeBO, IBusinessObject where T : TypeVO, new()
    {
        #region Properties
        /// <summary>
        /// The vo
        /// </summary>
        public T Values { get; set; }
        /// <summary>
        /// The valuesvo
        /// </summary>
        public IValueObject ValuesVO
        {
            get { return Values; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of <see cref="TypeBO{T}"/> class.
        /// </summary>
        public TypeBO()
        {
            // Values is never null after construction; ensureLoaded and List dereference it
            // without a check.
            Values = new T();
        }

        /// <summary>
        /// Initializes a new instance of <see cref="TypeBO{T}"/> class.
        /// </summary>
        /// <param name="vo">The vo.</param>
        public TypeBO(T vo)
        {
            // A null argument is replaced by an empty value object, so Values is never null.
            Values = vo ?? new T();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Ensures the loaded.
        /// </summary>
        /// <returns></returns>
        public bool ensureLoaded()
        {
            // A new value object has no stored row to find, so it is reported as not loaded
            // instead of queried.
            if (Values.IsNew)
            {
                return false;
            }

            // The lookup is scoped to the value's own Group, so the same key in another group does
            // not match.
            return Values.IsLoaded || find(Values, Values.Group);
        }

        /// <summary>
        /// Lists this instance.
        /// </summary>
        /// <returns></returns>
        public virtual List<T> List()
        {
            // Lists only the types in the group of the current Values, not every type.
            return TypeDO.Instance.GetList<T>(Values.Group);
        }

        /// <summary>
        /// Finds the by key.
        /// </summary>
        /// <param name="en">The en.</param>
        /// <returns></returns>
        public static T FindByKey(Enum en)
        {
            return TypeDO.Instance.FindByKey<T>(en);
        }

        /// <summary>
        /// Finds an item by key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static T FindByKey(string key)
        {
            return TypeDO.Instance.FindByKey<T>(key);
        }

        /// <summary>
        /// Finds an item by key.
        /// </summary>
        /// <param name="en"></param>
        /// <returns></returns>
        public static async System.Threading.Tasks.Task<T> FindByKeyAsync(Enum en)
        {
            return await TypeDO.Instance.FindByKeyAsync<T>(en).ConfigureAwait(false);
        }

        /// <summary>
        /// Finds an item by key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static async System.Threading.Tasks.Task<T> FindByKeyAsync(string key)
        {
            return await TypeDO.Instance.FindByKeyAsync<T>(key).ConfigureAwait(false);
        }

        /// <summary>
        /// Saves the specified change user.
        /// </summary>
        /// <param name="changeUser">The change user.</param>
        public void Save(UserVO changeUser)
        {
            // Saves the current Values; the change user is passed through to the data layer.
            TypeDO.Instance.Save(Values, changeUser);
        }
        #endregion
    }
}
