/*
 * Holds one RoleDefinitionVO and routes saving, lookup and listing to the RoleDefinitionDO
 * singleton. Saving is asynchronous while lookups are synchronous. ensureLoaded either returns
 * early or calls find, and findWithDetails is the alternative RoleDefinitionDO lookup for the same
 * value object.
 */
using System.Collections.Generic;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
	public class RoleDefinitionBO : IBusinessObject
	{
		#region - properties -
		public RoleDefinitionVO Values { get; set; }

		public IValueObject ValuesVO { get { return Values; } }
		#endregion - properties -

		#region - constructors -
		public RoleDefinitionBO()
		{
			this.Values = new RoleDefinitionVO();
		}

		/// <summary>
		/// A null definition is replaced by a fresh one, so Values is non-null after construction.
		/// </summary>
		public RoleDefinitionBO(RoleDefinitionVO definition)
		{
			this.Values = definition ?? new RoleDefinitionVO();
		}
		#endregion - constructors -

		#region - methods -
		public async System.Threading.Tasks.Task<bool> SaveAsync(UserVO changeUser)
		{
			// ConfigureAwait(false) lets the continuation run without the caller's synchronization
			// context.
			return await RoleDefinitionDO.Instance.SaveAsync(this.Values, changeUser).ConfigureAwait(false);
		}
		#endregion - methods -

		#region - static methods -
		public static List<RoleDefinitionVO> List()
		{
			return RoleDefinitionDO.Instance.List();
		}
		public static List<RoleDefinitionVO> ListWithDetails()
		{
			return RoleDefinitionDO.Instance.ListWithDetails();
		}
		public static List<RoleDefinitionVO> ListAvailable()
		{
			return RoleDefinitionDO.Instance.ListAvailable();
		}
		#endregion - static methods -

		/// <summary>
		/// New definitions return false without a lookup; loaded ones return true without one.
		/// </summary>
		public bool ensureLoaded()
		{
			if(this.Values.IsNew)
			{
				return false;
			}
			return (this.Values.IsLoaded || find());
		}

		public bool find()
		{
			return RoleDefinitionDO.Instance.find(this.Values);
		}

		public bool findWithDetails()
		{
			return RoleDefinitionDO.Instance.findWithDetails(this.Values);
		}
	}
}
