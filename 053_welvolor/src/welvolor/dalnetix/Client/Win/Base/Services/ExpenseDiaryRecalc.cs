/*
 * Updates the tracking diaries of the current user's cars for the period of an expense diary,
 * copying values as the expense diary module setting lists. Settings are loaded once per instance
 * on first use.
 */
using System;
using System.Linq;
using TelsaVio.Client.Win.Base.Services;
using Dalnetix.ModuleSettings;
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace welvolor.dalnetix.Client.Win.Base.Services
{

    public class ExpenseDiaryRecalc
    {

        ExpenseDiaryModuleSetting settings;
        internal void Recalculate(ExpenseDiaryEventArgs e)
        {
            if (settings == null)
            {
                settings = AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>();
            }
            // An empty copy list means there is nothing to transfer, so nothing is loaded or
            // updated.
            if (settings.CopyValuesFromTrackingDiarySetting.Count == 0) return;

            var c = new TrackingConfigBO();
            // The config is loaded with a null first argument and DateTime.MaxValue, and is then
            // passed to every UpdateDiary call.
            c.findForUserAndDate(null, DateTime.MaxValue);                                       
            var afterTrackingCars = CarBO.listForUser(AppSession.Instance.CurrentUser.Values, 
                                    e.Diary.Period.DateStart, 
                                    e.Diary.Period.DateEnd);

            // All tracking periods are loaded once. Only those whose start and end exactly equal
            // the diary's start and end are used below.
            var periods = global::dalnetix.Core.Objects.Tracking.TrackingPeriodBO.list(); 
            foreach (var c2 in afterTrackingCars){
                // One diary object per car is reused across the matching periods. find reloads it
                // for that car and period before its Values are passed to UpdateDiary.
                var td  = new global::dalnetix.Core.Objects.Tracking.TrackingDiaryBO();
                foreach (var p in periods.Where(t => t.Period.DateFrom == e.Diary.Period.DateStart &&
                                                        t.Period.DateTo == e.Diary.Period.DateEnd)){                               
                    td.find(c2, p);
                    TrackingDiaryBO.UpdateDiary(c2,
                           AppSession.Instance.IsImpersonating,
                           settings.CopyValuesFromTrackingDiarySetting,
                           c,
                           AppSession.Instance.SystemInfo.Values.ED_DefaultPaymentType,
                           AppSession.Instance.CurrentUser.Values,
                           e.Diary.Period.DateStart,
                           e.Diary.Period.DateEnd,td.Values, p);                
                }             
            }            
        }
    }
}
