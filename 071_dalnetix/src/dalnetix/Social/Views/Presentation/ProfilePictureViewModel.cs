/*
 * Holds a person's profile picture as a bitmap. LoadAsync passes Load as the work and ShowPicture
 * as the callback to AsyncHelper.RunAsync. A picture is only set when Load returns bytes.
 */
using welvolor.dalnetix.Shared;
using TelsaVio.Core.Values;

using dalnetix.Client.Presentation.Shared;
using System.IO;
using System.Windows.Media.Imaging;

namespace Dalnetix.Social.Views.Presentation
{
    public class ProfilePictureViewModel : BaseViewModel
    {
        public ProfilePictureViewModel()
        {

        }

        public bool IsAuthorized
        {
            get;
            private set;
        }

        public bool IsLoaded
        {
            get
            {
                // Derived from Photo, with no notification of its own; it refreshes through the
                // all-properties event raised in ShowPicture.
                return Photo != null;
            }
        }

        public BitmapImage Photo
        {
            get;
            private set;
        }


        public void LoadAsync(PersonVO person)
        {
            AsyncHelper.RunAsync(() => Load(person), picture => ShowPicture(picture));
        }

        private byte[] Load(PersonVO person)
        {
            return null;
        }

        /// <summary>
        /// A null image leaves every property unchanged. Otherwise the bytes are decoded into Photo
        /// through a read-only stream, and an empty property name tells WPF bindings that all
        /// properties changed.
        /// </summary>
        private void ShowPicture(byte[] image)
        {
            if(image == null)
            {
                return;
            }

            IsAuthorized = true;

            Photo = new BitmapImage();
            Photo.BeginInit();
            Photo.StreamSource = new MemoryStream(image, false);
            Photo.EndInit();
            RaisePropertyChanged(string.Empty);
        }
    }
}
