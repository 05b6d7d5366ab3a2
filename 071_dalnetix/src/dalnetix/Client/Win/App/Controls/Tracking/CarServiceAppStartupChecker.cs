/*
 * At application startup, warns about cars nearing a required service. For each entry from
 * CarBO.GetRequiredService, it compares the current mileage with the next service mileage minus a
 * configured margin. Each car inside that margin gets a CarServiceNotification. Any exception is
 * shown to the user instead of propagating.
 */
using TelsaVio.Client.Win.Base.Services;
using System;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using welvolor.dalnetix.Client.Win.App.Objects;
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using Serilog;

namespace dalnetix.Client.Win.App.Controls.Tracking
{
    public static class CarServiceAppStartupChecker
    {

        #region private

        static readonly ILogger log = Log.ForContext(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion private 

        #region public
        public static void OnAppStartupCheckEvent(AppStartupChecker.AppStartupCheckEventArgs e)
        {
            try
            {
                int kmWarnBeforeRequiredService = AppSession.Instance.GetModuleSetting<TrackingDiaryModuleSetting>().KmWarnBeforeRequiredService;

                // A margin of zero or less turns the check off.
                if (kmWarnBeforeRequiredService <= 0)
                {
                    return;
                }

                var requiredServices = CarBO.GetRequiredService(AppSession.Instance.DataOwnerUser.Values);

                foreach (dalnetix.Data.Sql.Tracking.CarRequiredServiceDto service in requiredServices)
                {
                    // With NextServiceKm 100000 and a margin of 1000, a car at 99001 km is
                    // reported, but one at exactly 99000 km is not.
                    if (service.NextServiceKm - kmWarnBeforeRequiredService < service.ActualKm)
                    {
                        var text = string.Format(SharedStringsHelper.Text("msgCarRequireService", "Car {0} requires service"), service.Car.CarPlate);
                        Log.Information(text);
                        NotificationManager.Instance.AddNotification(new CarServiceNotification(text));
                    }
                }

            }
            catch (Exception err)
            {
                AppSession.showErrorMessage(err);
            }
            
        }


        #endregion public 





    }
}
