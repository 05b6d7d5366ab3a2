/*
 * Territory management modes for person, institution or district, with Person at zero.
 */
namespace TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement;

public enum TMMode
{
    Person,
    Institution,
    District
}
