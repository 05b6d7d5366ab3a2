namespace Dalnetix.Common.Service.Contract.Dto;

/// <summary>
/// Určuje typ média a jak se má sdílet.
/// </summary>
public enum MediaShareType
{
    /// <summary>
    /// Stažení média binárně
    /// </summary>
    DOWNLOAD_LINK_CLIP = 0,
    /// <summary>
    /// Odkaz, kde je média uloženo. Poslán e-mailem. Odkaz vede na uložené médium i bez ELEDGERu. 
    /// </summary>
    DOWNLOAD_LINK_EMAIL = 1,
    /// <summary>
    /// Media které je uvnitř clipu a odkazuje se na Eledger landing page
    /// </summary>
    LANDING_SITE_CLIP = 2,
    /// <summary>
    /// ELEDGER landing page vede i na další media, která jsou součástí clipu. 
    /// </summary>
    LANDING_SITE_EMAIL = 3
}
