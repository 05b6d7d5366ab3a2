/*
 * Holds only a subject's display name and address as plain strings.
 */
namespace WebClient.Mobile.Models.Activity
{
    public class RoadPlannerModel
    {
        public string SubjectName { get; set; }
        public string SubjectAddress { get; set; }
    }
}
