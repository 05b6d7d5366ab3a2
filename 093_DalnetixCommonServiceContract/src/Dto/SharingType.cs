namespace Dalnetix.Common.Service.Contract.Dto;

/// <summary>
/// Určuje typ média a jak se má sdílet.
/// </summary>
public enum SharingType
{
    /// <summary>
    /// Sdílí se binárně přes email v MMS
    /// </summary>
    None = 0,
    /// <summary>
    /// Stažení média binárně
    /// </summary>
    Binary = 1,
    /// <summary>
    /// Odkaz, kde je média uloženo. Poslán e-mailem. Odkaz vede na uložené médium i bez ELEDGERu. 
    /// </summary>
    Link = 2,
    /// <summary>
    /// Stažení binárně i odkazem.
    /// </summary>
    Both = 3
}
