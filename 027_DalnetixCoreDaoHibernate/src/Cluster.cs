namespace Dalnetix.Core.Dao.Hibernate
{
	/// <summary>
	/// Column clusters of a BaseMap table (see BaseMap).
	/// </summary>
	public static class Cluster
	{
		public const int VersionId_1 = 1;
		public const int VersionId_2 = 2;
		public const int VersionId_3 = 3;
	}
}
