/*
 * Plain location record: name, phone, street, city and country, all free-text strings.
 */
namespace WebClient.Mobile.Models
{
    public class GeoLocationModel
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
    }

}
