/*
 * Holds an optional longitude, latitude and accuracy alongside a list of ClmDataModel entries.
 */
using System.Collections.Generic;

namespace WebClient.Mobile.Models.Consulting
{
    public class TrackingDataModel
    {
        public decimal? Lng { get; set; }
        public decimal? Lat { get; set; }
        public decimal? Accuracy { get; set; }
        public List<ClmDataModel> TrackingData { get; set; }
    }
}
