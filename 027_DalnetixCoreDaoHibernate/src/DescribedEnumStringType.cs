using System;
using System.Data;
using System.Data.Common;

using Dalnetix.Core.Server;

using JetBrains.Annotations;

using NHibernate;
using NHibernate.Engine;
using NHibernate.Type;

namespace Dalnetix.Core.Dao.Hibernate
{
    /// <summary>
    /// NHibernate Type class that stores DescribedEnums' Descriptions
    /// instead of the string values of enumeration
    ///
    /// WARN: Register the type in hibernate.cfg.xml file and then map
    /// it in the XML mappings like this:
    /// type="Dalnetix.MachinesDAO.Hibernate.StringDescribedEnumType`1[[EMobility.Core.Domain.Contracts.Enumerations.Payment.PaymentStatus, EMobility.Core.Domain.Contracts]], Dalnetix.MachinesDAO.Hibernate"
    ///
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DescribedEnumStringType<T> : EnumStringType where T : struct
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DescribedEnumStringType()
            : base(typeof(T))
        {
        }

        #region Overrides of AbstractType

        /// <summary>
        /// Convert the code into the associated enumType type.
        /// <example>Start = S => DescribedEnumHelper[Start] = [Deserialize description S into Start respectively]</example>
        /// </summary>
        /// <param name="code"></param>
        /// <returns>The enum type associated with the given description state code.</returns>
        public override object GetInstance(object code)
        {
            // Only ArgumentOutOfRangeException is turned into a HibernateException.
            try
            {
                // A non-string code becomes null before the lookup.
                return FromString(code as string);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                throw new HibernateException(string.Format("Can't Parse {0} as [{1}]", code, typeof(T)), ex);
            }
        }

        /// <summary>
        ///  Convert the value into its "code".
        /// <example>Start => Description extracted from DescribedEnumAttribute y serialized into code</example>
        /// This method is used to put information into a <see cref="IDataParameter" />
        /// </summary>
        /// <param name="code">The DescribedEnumType to convert into a Description of DescribedEnumAttribute.</param>
        /// <returns>A string that is the Description of the DescribedEnumAttribute of the Enum type.</returns>
        public override object GetValue(object code)
        {
            // The description stands for the value, so each member needs a distinct description to
            // be read back unambiguously.
            return GetDescriptionOf((T)code);
        }

        /// <summary>
        /// Set the parameter at the given index to
        /// the value, dealing with nulls and passing on
        /// to <see cref="ToString(object)" />
        /// </summary>
        /// <param name="cmd">The <see cref="IDataParameter" /> to set the value on.</param>
        /// <param name="value">The enumType to convert to a Description of DescribedEnumAttribute that will be set to the <see cref="IDataParameter" />.</param>
        /// <param name="index">The index to set the value at.</param>
        /// <param name="session"></param>
        /// <exception cref="HibernateException" />
        public override void Set(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            var parameter = (IDataParameter)cmd.Parameters[index];
            if (value == null)
            {
                parameter.Value =DBNull.Value;
                return;
            }

            // Null is written as DBNull so the column stays nullable.
            parameter.Value = GetDescriptionOf((T)value);
        }

        #endregion

        #region Private methods

        private static object FromString([CanBeNull] string value)
        {
            // The stored text must match the description exactly, with no case folding.
            return DescribedEnumHelper<T>.From(value);
        }

        private static string GetDescriptionOf(T value)
        {
            return DescribedEnumHelper<T>.GetDescriptionOf(value);
        }

        #endregion
    }
}
