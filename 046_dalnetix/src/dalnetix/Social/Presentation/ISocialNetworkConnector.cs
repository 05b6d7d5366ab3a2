using System;
using System.Collections.Generic;

namespace Dalnetix.Social.Presentation
{
    /// <summary>
    /// Abstraction around a social network. Each connector knows how to authenticate against a
    /// provider (<see cref="OAuthRequested"/>, <see cref="ParseOAuthResponse"/>) and how to query
    /// its profiles and photos.
    /// </summary>
    internal interface ISocialNetworkConnector
    {
        /// <summary>Returns the profile with the given id.</summary>
        UserProfileDto GetProfile(string id);

        /// <summary>Searches for profiles in the connected network.</summary>
        List<UserProfileDto> FindProfiles(string firstName, string lastName, string location, string email);

        /// <summary>Returns the profile picture of the user with the given id.</summary>
        byte[] GetProfilePicture(string id);

        /// <summary>Raised whenever the connector needs the user to authorize the application at the provider.</summary>
        event EventHandler<OAuthEventArgs> OAuthRequested;

        /// <summary>Handles the redirect the provider sends back after a login.</summary>
        bool ParseOAuthResponse(Uri redirectUri);
    }
}
