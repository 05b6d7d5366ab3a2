using Spring.Data.NHibernate;

namespace Dalnetix.Core.Dao.Hibernate
{
	/// <summary>
	/// Session factory object whose EventListeners replace NHibernate's default listeners, the
	/// Merge listener included (keys are NHibernate listener type names: Save, Update, Merge, ...).
	/// </summary>
	public class LocalSessionFactoryObjectOverrideWithMerge : LocalSessionFactoryObject
	{
	}
}
