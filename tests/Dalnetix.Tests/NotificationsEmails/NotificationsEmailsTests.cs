/*
 * Checks the totals and address fields of the transfer-order mail data, and rendering an email
 * subject and HTML body from an XSLT template that has text replacements.
 */
using System.Text;
using Dalnetix.Common.Service.Contract.Dto;
using dalnetix.Notifications.Emails;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Welvolor.Templates;

namespace Dalnetix.Tests.NotificationsEmails;

public class NotificationsEmailsTests
{
    [Fact]
    public void Order_mail_keeps_lines_with_pieces_or_discount_numbers_them_and_sums_the_discounts()
    {
        var instance = new TOtemplateInstanceVO
        {
            AppliedDiscount = 5,
            Institution = new InstitutionVO { Address = new AddressVO { AddressLine1 = "Main 1", City = "Brno", GeoUnit = new GeoUnitVO { GeoUnitName = "South" } } }
        };
        var order = new TOInstanceCompositeObject(instance,
        [
            new TOValueVO { Value = 3, Price = 10, Discount = 20 },
            new TOValueVO { Value = 0 },
            new TOValueVO { Value = 0, FreePieces = 2, Price = 4 }
        ]);

        // The line with no pieces, no free pieces and no discount is dropped; the two kept lines
        // are numbered 1 and 2.
        Assert.Equal([1, 2], order.Values.Select(v => v.OrderNo));
        // Netto is 3 × 10 = 30 less 20 % = 24.
        Assert.Equal(24m, order.Values[0].Netto);
        // The total discount is the 6 taken off the 30; 1.5 equals 5 % of that same 30 gross.
        Assert.Equal((6m, 24m, 1.5m), (order.TotalDiscount, order.TotalNetto, order.DistributorDiscount));
        // With no owner set, the owner name is an empty string, not null.
        Assert.Equal(("Main 1", "Brno", "South", ""), (order.InstitutionStreet, order.InstitutionCity, order.InstitutionDistrict, order.OwnerName));
    }

    public class Order { public string Name { get; set; } public string Number { get; set; } }

    /// <summary>
    /// The template is stored as UTF-16 bytes, and the NUMBER placeholder is replaced by the Number
    /// field name.
    /// </summary>
    private static DalnetixSLReplaceTemplateManager Templates(string xslt) => new()
    {
        EmailTemplate = new PrintTemplateDto { Id = Guid.NewGuid(), Name = "mail", Data = Encoding.Unicode.GetBytes(xslt) },
        TemplateTextReplacements = { ["NUMBER"] = "Number" }
    };

    [Fact]
    public void Email_is_rendered_from_the_xslt_into_a_one_line_subject_and_the_html_body()
    {
        var xslt = """
            <xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
              <xsl:template match="/"><email><emailSubject>Order <xsl:value-of select="NUMBER"/>
            done</emailSubject><emailBody><html><b><xsl:value-of select="/source/Name"/></b></html></emailBody></email></xsl:template>
            </xsl:stylesheet>
            """;

        // The object is rendered under a source root, hence /source/Name; the line break inside
        // the subject collapses to a single space.
        var ok = EmailHelper.RenderInternal(Templates(xslt), new BaseDataAdapterFactory(), "mail", new Order { Name = "Pen", Number = "7" }, out var subject, out var body);

        Assert.True(ok);
        Assert.Equal("Order 7 done", subject);
        Assert.Equal("<html><b>Pen</b></html>", System.Xml.Linq.XElement.Parse(body).ToString(System.Xml.Linq.SaveOptions.DisableFormatting));
        // A template name that does not match fails the render.
        Assert.False(EmailHelper.RenderInternal(Templates(xslt), new BaseDataAdapterFactory(), "", new Order(), out _, out _));
        // An output root other than email fails the render and leaves the subject null.
        Assert.False(EmailHelper.RenderInternal(Templates(xslt.Replace("<email>", "<mail>").Replace("</email>", "</mail>")), new BaseDataAdapterFactory(), "mail", new Order(), out subject, out _));
        Assert.Null(subject);
    }
}
