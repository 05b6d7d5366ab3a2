/*
 * Holds one recommended contact: id, integer Recommender, name, surname, age, family state,
 * children, city, phone and description.
 */
namespace WebClient.Mobile.Models.Consulting
{
    public class RecommendationModel
    {
        public Guid Id { get; set; }
        public int Recommender { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public decimal Age { get; set; }
        public string FamilyState { get; set; }
        public decimal Childrens { get; set; }
        public string City { get; set; }
        public string Tel { get; set; }
        public string Desc { get; set; }
    }
}
