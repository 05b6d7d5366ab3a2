/*
 * Separates person names from institution names, with Person as the zero default.
 */
namespace TelsaVio.Client.Win.App.Forms.Controls;

public enum NameTypeEnum
{
    Person,
    Institution
}
