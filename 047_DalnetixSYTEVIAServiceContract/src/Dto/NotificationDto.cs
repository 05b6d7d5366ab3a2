using System;
using System.Collections.Generic;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto;

/// <summary>
/// Modal notification for the investor web, with its title, HTML content and buttons.
/// </summary>
public class NotificationDto
{
    #region Properties

    public Guid Id { get; set; }

    /// <summary>
    ///     Nadpis
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    ///     Obsah (Html)
    /// </summary>
    public string Content { get; set; }

    /// <summary>
    ///     Tlačítka
    /// </summary>
    public List<ModalButton> Buttons { get; set; }

    #endregion
}

public class ModalButton
{
    #region Properties

    /// <summary>
    ///     Klíč
    /// </summary>
    public string Key { get; set; }

    /// <summary>
    ///     Text
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    ///     Popis
    /// </summary>
    public string Description { get; set; }

    #endregion
}
