/*
 * Kinds of photo for consulting; each Description attribute gives the value's text code.
 */
using System.ComponentModel;

namespace WebClient.Mobile.Models.Consulting;

public enum ImageType : byte
{
	[Description("PERSON_PHOTO")]
	PersonPhoto = 0,

	[Description("ID_PHOTO_FRONT")]
	IdPhotoFront = 1,

	[Description("ID_PHOTO_BACK")]
	IdPhotoBack = 2,        

	[Description("SIGN_PHOTO")]
	SignPhoto = 3
}
