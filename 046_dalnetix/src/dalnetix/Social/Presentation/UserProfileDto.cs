namespace Dalnetix.Social.Presentation;

/// <summary>
/// Class to hold Facebook user profile response
/// </summary>
public class UserProfileDto
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Location { get; set; }
    public string Email { get; set; }
}
