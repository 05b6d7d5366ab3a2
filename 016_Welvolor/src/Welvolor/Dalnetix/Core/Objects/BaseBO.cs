/*
 * Generic base for business objects that pair a value object holding the fields with a data object
 * doing the storage work. The static constructor looks up one shared data object per closed
 * generic type. Every operation forwards to that data object, passing either the instance's Values
 * or explicit arguments. Instance methods fill Values in place, so a caller sets an Id, calls find
 * or ensureLoaded, then reads the loaded fields.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Collections.Generic;

using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    /// <summary>
    /// This is a base generic class that holds common functionality for all business objects in Dalnetix.
    /// </summary>
    public abstract class BaseBO<Tvo, Tdo>
        : IBusinessObject
        where Tvo : BaseVO, new()
        where Tdo : BaseDOgeneric<Tdo, Tvo>
    {
        #region Constructors
        #region Public
        /// <summary>
        /// Runs once for each closed generic type, so BaseBO&lt;CityVO, CityDO&gt; and
        /// BaseBO&lt;PresentationVO, PresentationDO&gt; each get their own data object.
        /// </summary>
        static BaseBO()
        {
            // Reads a non-public static DataInstance property through reflection, and
            // FlattenHierarchy also finds an inherited one. If there is no such property,
            // GetProperty returns null and the type initializer throws, which leaves the whole BO
            // type unusable.
            DataInstance = (Tdo)typeof(Tdo).GetProperty("DataInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy).GetValue(null, null);
        }
        #endregion Public

        #region Protected
        protected BaseBO()
        {
            this.Values = new Tvo();
        }

        protected BaseBO(Tvo values)
        {
            // A null argument is replaced with a fresh value object, so Values starts non-null
            // after either constructor.
            this.Values = values ?? new Tvo();
        }
        #endregion Protected
        #endregion Constructors

        #region Public properties
        public Tvo Values 
        { 
            get; 
            set; 
        }

        public IValueObject ValuesVO
        {
            get { return Values; }
        }
        #endregion Public properties

        #region Protected properties
        protected static Tdo DataInstance { get; private set; }
        #endregion Protected properties

        #region Interface "IBusinessObject" implementation
        public virtual bool find()
        {
            return DataInstance.Find(Values);
        }

        public virtual async Task<bool> FindAsync()
        {
            return await DataInstance.FindAsync(Values).ConfigureAwait(false);
        }

        /// <summary>
        /// Discards the current Values and keeps only the id, so fields from an earlier load are
        /// dropped before the lookup.
        /// </summary>
        public bool find(Guid id)
        {
            this.Values = new Tvo { Id = id };

            return find();
        }

        /// <summary>
        /// Static variant that leaves every instance untouched: it returns the filled value object
        /// on success and null when the data object reports no match.
        /// </summary>
        public static async Task<Tvo> FindAsync(Guid id)
        {
            Tvo vo = new Tvo { Id = id };

            if(!await DataInstance.FindAsync(vo).ConfigureAwait(false))
            {
                return null;
            }

            return vo;
        }

        /// <summary>
        /// New objects return false without a query and loaded ones return true. Only otherwise
        /// does find run, because || short-circuits.
        /// </summary>
        public bool ensureLoaded()
        {
            if (Values.IsNew)
                return false;

            return Values.IsLoaded || find();
        }
        
        public async Task<bool> EnsureLoadedAsync()
        {
            if (Values.IsNew)
                return false;

            return Values.IsLoaded || await FindAsync().ConfigureAwait(false);
        }

        public virtual bool Save(UserVO pChangeUser)
        {
            return DataInstance.Save(this.Values, pChangeUser);
        }

        public virtual async Task<bool> SaveAsync(UserVO pChangeUser)
        {
            return await DataInstance.SaveAsync(this.Values, pChangeUser).ConfigureAwait(false);
        }

        /// <summary>
        /// Static save paths take the values or a raw DataRow directly and do not use an instance's
        /// Values.
        /// </summary>
        public static bool SyncSave(Tvo values)
        {
            return DataInstance.SyncSave(values);
        }

        public static async Task<bool> SyncSaveAsync(Tvo values)
        {
            return await DataInstance.SyncSaveAsync(values).ConfigureAwait(false);
        }

        public static bool SyncSave(DataRow pData)
        {
            return DataInstance.SyncSave(pData);
        }

        public static async Task<bool> SyncSaveAsync(DataRow pData)
        {
            return await DataInstance.SyncSaveAsync(pData).ConfigureAwait(false);
        }
        
        public virtual bool Delete(UserVO pChangeUser)
        {
            return DataInstance.Delete(this.Values, pChangeUser);
        }

        /// <summary>
        /// Unlike Delete, this passes only the id and the login name of pChangeUser, so pChangeUser
        /// must not be null here.
        /// </summary>
        public virtual async Task<bool> DeleteAsync(UserVO pChangeUser)
        {
            return await DataInstance.DeleteAsync(this.Values.Id, pChangeUser.LoginName).ConfigureAwait(false);
        }

        public static IEnumerable<Tvo> List()
        {
            return DataInstance.List();
        }
        
        public static IEnumerable<Tvo> ListNoData()
        {
            return DataInstance.ListNoData();
        }

        public static async Task<IEnumerable<Tvo>> ListAsync()
        {
            return await DataInstance.ListAsync().ConfigureAwait(false);
        }

        public static IEnumerable<Tvo> ListAll()
        {
            return DataInstance.ListAll();
        }

        public static async Task<IEnumerable<Tvo>> ListAllAsync()
        {
            return await DataInstance.ListAllAsync().ConfigureAwait(false);
        }

        #endregion Interface "IBusinessObject" implementation
    }
}
