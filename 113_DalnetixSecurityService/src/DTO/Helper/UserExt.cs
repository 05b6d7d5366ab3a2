/*
 * Turns a User entity into either a UserDto or a UserWithCredentialsDto. Both copy the same
 * profile fields, and only the credentials variant also carries the password hash.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.Security.Service.DTO.Helper
{
	public static class UserExt
	{
		/// <summary>
		/// Both methods read u.Person.Id, so the User must have a Person attached or the call
		/// throws a NullReferenceException.
		/// </summary>
		public static UserWithCredentialsDto CreateUserWithCredentialsDto(this User u)
		{
		    return new UserWithCredentialsDto
		    {
		        Id = u.Id,
		        Login = u.Login,
		        PersonId = u.Person.Id,
		        Name = u.Name,
		        Email = u.Email,
		        Phone = u.Phone,
		        AddDate = u.Adddate,
		        PasswordHash = u.PasswordHash
		    };
		}

	    public static UserDto CreateDto(this User u)
	    {
	        return new UserDto
	        {
	            Id = u.Id,
	            Login = u.Login,
	            PersonId = u.Person.Id,
	            Name = u.Name,
	            Email = u.Email,
	            Phone = u.Phone,
	            AddDate = u.Adddate,
	        };
	    }
	}
}
