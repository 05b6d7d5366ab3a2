/*
 * Contract for controls that can be marked required, report whether they are empty, reset their
 * value or the whole control, and refresh their appearance, optionally automatically.
 */
namespace TelsaVio.Client.Win.Base.Controls;

public interface ICustomizable
{
    bool IsRequired
    {
        get;
        set;
    }

    bool IsEmpty
    {
        get;
    }

    bool AutomaticAppearanceUpdate
    {
        get;
        set;
    }

    void ResetValue();

    void ResetControl();

    void UpdateAppearance();
}
