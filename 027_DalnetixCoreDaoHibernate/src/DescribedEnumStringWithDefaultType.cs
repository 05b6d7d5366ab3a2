using System;
using System.Data;
using System.Data.Common;

using Dalnetix.Core.Server;

using JetBrains.Annotations;

using NHibernate;
using NHibernate.Engine;
using NHibernate.Type;

namespace Dalnetix.Core.Dao.Hibernate {
	/// <summary>
	/// NHibernate Type class that stores DescribedEnums' Descriptions
	/// instead of the string values of enumeration
	///
	/// WARN: Register the type in hibernate.cfg.xml file and then map
	/// it in the XML mappings like this:
	/// type="Dalnetix.DAO.Hibernate.StringDescribedEnumType`1[[EMobility.Core.Domain.Contracts.Enumerations.Payment.PaymentStatus, EMobility.Core.Domain.Contracts]], Dalnetix.DAO.Hibernate"
	///
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class DescribedEnumStringWithDefaultType<T>
		: EnumStringType where T : struct {
		/// <summary>
		/// Default constructor
		/// </summary>
		public DescribedEnumStringWithDefaultType() : base(typeof(T)) {
		}

		#region Overrides of AbstractType

		/// <summary>
		/// Convert the code into the associated enumType type.
		/// <example>Start = S => DescribedEnumHelper[Start] = [Deserialize description S into Start respectively]</example>
		/// </summary>
		/// <param name="code"></param>
		/// <returns>The enum type associated with the given description state code.</returns>
		public override object GetInstance(object code) {
			// Unknown values are caught inside FromString, so this handler is only a backstop.
			try {
				return FromString(code as string);
			}
			catch (ArgumentOutOfRangeException ex) {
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
		public override object GetValue(object code) {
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
		public override void Set(DbCommand cmd, object value, int index, ISessionImplementor session) {
			// Null still maps to DBNull rather than the default, so nulls survive a round trip.
			IDataParameter parameter = cmd.Parameters[index];
			if (value == null) {
				parameter.Value = DBNull.Value;
				return;
			}

			parameter.Value = GetDescriptionOf((T)value);
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Any failure, including a null or unknown description, yields the enum's default value
		/// instead of an error.
		/// </summary>
		private static object FromString([CanBeNull] string value) {
			try {
				return DescribedEnumHelper<T>.From(value);
			}
			catch {
				// Unknown stored values are read as the default, so saving the entity again
				// overwrites them with the default's description.
				return DescribedEnumHelper<T>.defaultValue;
			}
		}

		/// <summary>
		/// A value without a description is written as the default description rather than failing.
		/// </summary>
		private static string GetDescriptionOf(T value) {
			try {
				return DescribedEnumHelper<T>.GetDescriptionOf(value);
			}
			catch {
				return DescribedEnumHelper<T>.defaultDescription;
			}
		}

		#endregion
	}
}
