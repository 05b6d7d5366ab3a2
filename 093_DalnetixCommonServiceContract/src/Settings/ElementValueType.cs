namespace Dalnetix.Common.Service.Contract.Settings;

/// <summary>
/// Hodnota typu
/// </summary>
public enum ElementValueType
{
    /// <summary>
    ///     Nejcastejsi z hodnot.
    /// </summary>
    Most = 0,

    /// <summary>
    ///     Posledni hodnota v uzlu (pokud nejsou vsechny hodnoty stejne)
    /// </summary>
    Last = 1,

    /// <summary>
    ///     Nedefinovan. Vrati hodnotu pouze pokud jsou vsechny stejne.
    /// </summary>
    Undefined = 2
}
