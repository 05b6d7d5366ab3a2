namespace Dalnetix.Common.Service.Contract.Dto;

/// <summary>
/// Umožňuje nastavit, jak se zpráva/ náměstkova poznámka léče – zda umožňuje zadávat jak zprávy v originálním textovém formátu, tak formátu HTML.
/// V případě textu by formátovací značky HTML měly být spuštěny, pokud je to možné. S ohledem na částečně restriktivní prostředí ve kterém je aplikace používána, se doporučuje
/// používat právě textový režim s vyhrazenými značkami. 
/// </summary>
public enum CommentEditorMode
{
    /// <summary>
    /// TextOnly is value 0 and therefore the default mode.
    /// </summary>
    TextOnly,
    HtmlOnly,
    Both
}
