namespace WebClient.Mobile.Models.Consulting
{
    /// <summary>
    /// Links a stored file name to a person and an image type.
    /// </summary>
    public class ImageModel
    {
        public Guid PersonId { get; set; }

        public ImageType Type { get; set; }

        public string FileName { get; set; }
    }
}
