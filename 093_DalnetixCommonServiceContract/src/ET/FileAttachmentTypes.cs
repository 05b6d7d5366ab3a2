/*
 * Publishes three file attachment types as cached static properties. Each one keeps its entry
 * after the first non-null lookup of its fixed key in ET. A null lookup is retried on the next
 * read.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class FileAttachmentTypes : DramerexTypeEnumerationTable<FileAttachmentTypes>
    {
        private static DramerexTypeDto _personPhoto;
        public static DramerexTypeDto PersonPhoto
        {
            get
            {
                // A missing PERSON_PHOTO key leaves _personPhoto null, so each later read goes
                // back to ET until the key appears.
                if (_personPhoto == null)
                {
                    _personPhoto = ET["PERSON_PHOTO"];
                }
                return _personPhoto;
            }
        }

        private static DramerexTypeDto _idPhotoFront;
        public static DramerexTypeDto IdPhotoFront
        {
            get
            {
                // This follows the same cache-on-first-hit rule as PersonPhoto, here for the key
                // ID_PHOTO_FRONT.
                if (_idPhotoFront == null)
                {
                    _idPhotoFront = ET["ID_PHOTO_FRONT"];
                }
                return _idPhotoFront;
            }
        }

        private static DramerexTypeDto _idPhotoBack;
        public static DramerexTypeDto IdPhotoBack
        {
            get
            {
                // This follows the same rule again, for the key ID_PHOTO_BACK.
                if (_idPhotoBack == null)
                {
                    _idPhotoBack = ET["ID_PHOTO_BACK"];
                }
                return _idPhotoBack;
            }
        }

    }
}
