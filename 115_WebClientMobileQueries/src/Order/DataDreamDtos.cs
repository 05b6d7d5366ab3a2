/*
 * Transfer shapes for institutions, users, products, templates and orders under the DataDream
 * names. Orders and order statuses each nest their own item list, and items name a product by Guid
 * with separate Pieces and FreePieces counts. Submit results report a bool outcome with an error
 * message.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Queries.Order
{
    public class DataDreamInstitutionDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string PZS { get; set; }
        public string ICO { get; set; }
    }

    /// <summary>
    /// Links a decimal Points value to one institution Guid.
    /// </summary>
    public class DataDreamInstitutionProfileValueDto
    {
        public Guid InstitutionId { get; set; }
        public decimal Points { get; set; }
    }

    /// <summary>
    /// Ties owner, institution and template Guids to an ExternalId string; Items stays null until
    /// assigned.
    /// </summary>
    public class DataDreamOrderDto
    {
        public Guid OwnerId { get; set; }
        public Guid InstitutionId { get; set; }
        public Guid TemplateId { get; set; }
        public string ExternalId { get; set; }
        public List<DataDreamOrderItemDto> Items { get; set; }
    }

    public class DataDreamOrderItemDto
    {
        public Guid ProductId { get; set; }
        public int Pieces { get; set; }
        public int FreePieces { get; set; }
    }

    /// <summary>
    /// Keyed by an ExternalId string rather than a Guid; Status is free text.
    /// </summary>
    public class DataDreamOrderStatusDto
    {
        public string ExternalId { get; set; }
        public string Status { get; set; }
        public List<DataDreamOrderItemStatusDto> Items { get; set; }
    }

    /// <summary>
    /// Same three fields as DataDreamOrderItemDto, but a separate type.
    /// </summary>
    public class DataDreamOrderItemStatusDto
    {
        public Guid ProductId { get; set; }
        public int Pieces { get; set; }
        public int FreePieces { get; set; }
    }

    /// <summary>
    /// AvailableProducts holds bare product Guids, not DataDreamProductDto objects.
    /// </summary>
    public class DataDreamOrderTemplateDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public List<Guid> AvailableProducts { get; set; }
    }

    /// <summary>
    /// Besides Id and Name, holds five code strings: Sukl, Adc, Ean, Sap and Idno2.
    /// </summary>
    public class DataDreamProductDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Sukl { get; set; }
        public string Adc { get; set; }
        public string Ean { get; set; }
        public string Sap { get; set; }
        public string Idno2 { get; set; }
    }

    /// <summary>
    /// A bool outcome plus an ErrorMessage string.
    /// </summary>
    public class DataDreamSubmitOrderResultDto
    {
        public bool Succeeded { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class DataDreamUserDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string ExternalId { get; set; }
    }
}
