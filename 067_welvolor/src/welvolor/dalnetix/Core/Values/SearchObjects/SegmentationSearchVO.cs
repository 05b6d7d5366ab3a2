/*
 * Holds one switch that says whether segmentation runs.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace welvolor.dalnetix.Core.Values.SearchObjects
{
	public class SegmentationSearchVO
	{
		private bool _runSegmentation;

		public bool RunSegmentation
		{
			get
			{
				return _runSegmentation;
			}
			set
			{
				_runSegmentation = value;
			}
		}
	}
}
