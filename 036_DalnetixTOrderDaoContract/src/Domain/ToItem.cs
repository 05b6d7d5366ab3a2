/*
 * Serializable order template item: one product in a ToTemplate with a sort order, a default
 * quantity, a price, discount limits, visibility and stock flags, and its own ToValue list. Its
 * configuration is stored as a string in SettingsConfiguration. The Settings property turns that
 * string into a ToItemSettings object only on demand and caches the result in a private field.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    [Serializable]
    public class ToItem : BaseObject
    {
        #region CTor.

        public ToItem()
        {
            BeTypeNumber = 652;
            // Values starts empty, so a new item never holds a null list unless a caller assigns
            // one.
            Values = new List<ToValue>();
        }

        public ToItem(Guid id)
            : this()
        {
            // Chains to the parameterless constructor, so BeTypeNumber 652 and the empty Values
            // list are set before Id.
            Id = id;
        }

        #endregion CTor.

        #region Properties

        /// <summary>
        /// Množstvo v kusoch
        /// </summary>
        public virtual decimal DefaultValue { get; set; }        

        public virtual int Sorder { get; set; }

        public virtual decimal? Price { get; set; }

        public virtual Common.Domain.Product Product { get; set; }

        public virtual ToTemplate ToTemplate { get; set; }

        /// <summary>
        /// Ak je prvok podradený inému tak tento prvok určuje, akou
        /// formou je prepočítaný závislý TO.
        /// </summary>
        public virtual DramerexType Type { get; set; }

        public virtual DramerexType Group { get; set; }

        public virtual string Currency { get; set; }

        public virtual decimal? DefaultDiscount { get; set; }

        public virtual decimal? MaxDiscount { get; set; }

        public virtual bool? Enabled { get; set; }

        /// <summary>
        /// Príznak oboznamenia používateľa že produkty nemusia byť viditeľné, ale napriklad sú dostupné len pre
        /// vybrané organizácie.
        /// </summary>
        public virtual bool? Visible { get; set; }

        public virtual bool? StockOut { get; set; }

        /// <summary>
        /// Konfigurácia prvku
        /// </summary>
        public virtual string SettingsConfiguration { get; set; }

        public virtual IList<ToValue> Values { get; set; }

        #endregion Properties

        #region Setting stuff

        private ToItemSettings m_settings;

        public virtual ToItemSettings Settings
        {
            get
            {
                // Settings are built on the first read that finds a non-empty
                // SettingsConfiguration. While the string is null or empty, Settings returns null
                // and tries again on the next read. Once built, the cached object keeps being
                // returned, so a later change to SettingsConfiguration on the same item is not
                // picked up.
                if (m_settings == null && !String.IsNullOrEmpty(SettingsConfiguration))
                {
                    m_settings = ToItemSettings.CreateSettings(SettingsConfiguration);
                }

                return m_settings;
            }
        }

        #endregion Setting stuff

        public virtual bool? FixMaxDiscount2 { get; set; }

        public virtual byte? DecimalsToValue { get; set; }
    }
}
