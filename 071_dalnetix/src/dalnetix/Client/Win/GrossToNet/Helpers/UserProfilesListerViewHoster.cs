/*
 * Defines the G2NDiscountId attached property on WindowsFormsHost and passes each new value to the
 * hosted UserProfilesListerViewCTRL.
 */
using System;
using System.Windows;
using welvolor.dalnetix.Client.Win.App.Controls.Profiles;
using System.Windows.Forms.Integration;


namespace Dalnetix.Client.Win.GrossToNet.Helpers
{
    public static class UserProfilesListerViewHoster
    {
        /// <summary>
        /// The default is null. The callback runs only when the value changes.
        /// </summary>
        public static readonly DependencyProperty G2NDiscountIdProperty =
          DependencyProperty.RegisterAttached("G2NDiscountId", typeof(Guid?), typeof(UserProfilesListerViewHoster),
            new PropertyMetadata(propertyChanged));

        public static Guid? GetG2NDiscountId(WindowsFormsHost o)
        {
            return (Guid?)o.GetValue(G2NDiscountIdProperty);
        }

        public static void SetG2NDiscountId(WindowsFormsHost o, Guid? value)
        {
            o.SetValue(G2NDiscountIdProperty, value);
        }

        private static void propertyChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // The host's Child must already be set when the value changes, or the value is not
            // passed on until the next change. A child of another type is ignored.
            var item = (sender as WindowsFormsHost).Child as UserProfilesListerViewCTRL;
            if (item != null)
            {
                item.G2NDiscountId = (Guid?)e.NewValue;
            }
        }
    }
}
