using System;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{

    /// <summary>
    /// Vlastník dat a jeho práva.
    /// </summary>
    [Serializable]
    public class DataOwner : BaseObject
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public DataOwner() { BeTypeNumber = 30; }

		#region Získání vlastností

        /// <summary>
        /// Porizovatel
        /// </summary>
        public virtual bool? OnlyMy { get; set; }
        /// <summary>
        /// Vše
        /// </summary>
        public virtual bool? All { get; set; }
        /// <summary>
        /// Porizovatel a Podrizeni
        /// </summary>
        public virtual bool? Subordinate { get; set; }
        /// <summary>
        /// Role - Role, které se poskytuje přístup tohoto záznamu
        /// </summary>
        public virtual Role Role { get; set; }
        /// <summary>
        /// Grupa - Grupa, které se poskytuje přístup tohoto záznamu
        /// </summary>
        public virtual Group Group { get; set; }

		#endregion

		#region Constructors

		#endregion

		#region Overrides

		#endregion

		#region Static methods

		#endregion

		#region Private members

		#endregion
    }

    /// <summary>
    /// Vlastník dat a jeho práva domény
    /// </summary>
    [Serializable]
    public class DataOwnerDomain : BaseObject
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public DataOwnerDomain() { BeTypeNumber = 30; }

        #region Získání vlastností

        /// <summary>
        /// Porizovatel
        /// </summary>
        public virtual bool? OnlyMy { get; set; }
        /// <summary>
        /// Vše
        /// </summary>
        public virtual bool? All { get; set; }
        /// <summary>
        /// Porizovatel a Podrizeni
        /// </summary>
        public virtual bool? Subordinate { get; set; }
        /// <summary>
        /// Role - Role, které se poskytuje přístup tohoto záznamu
        /// </summary>
        public virtual Role Role { get; set; }
        /// <summary>
        /// Grupa - Grupa, které se poskytuje přístup tohoto záznamu
        /// </summary>
        public virtual Group Group { get; set; }

        #endregion

        #region Constructors

        #endregion

        #region Overrides

        #endregion

        #region Static methods

        #endregion

        #region Private members

        #endregion
    }

    /// <summary>
    /// Vlastník dat a jeho práva
    /// </summary>
    [Serializable]
    public class DataOwnerCache : BaseObject
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public DataOwnerCache() { BeTypeNumber = 9930; }

        #region Získání vlastností

        /// <summary>
        /// User that creates data
        /// </summary>
        public virtual User Owner { get; set; }

        /// <summary>
        /// User that could have access to data
        /// </summary>
        public virtual User Watcher { get; set; }

        /// <summary>
        /// Link to role. Role is determinated, Watcher has role according to role definition...
        /// </summary>
        public virtual Role Role { get; set; }

        /// <summary>
        /// Link to Role definition
        /// </summary>
        public virtual RoleDefinition RoleDefinition { get; set; }

        /// <summary>
        /// Potřebuju mít datum a čas záznamu, abych (při změně definičních objektů) vymazal jen starší...
        /// </summary>
        public virtual DateTime TimeStamp { get; set; }

        #endregion

        #region Constructors

        #endregion

        #region Overrides

        #endregion

        #region Static methods

        #endregion

        #region Private members

        #endregion
    }
}
