/*
 * Drives Outlook through COM interop for mail and calendar work. The person and institution
 * SendEmail overloads gather work e-mail addresses into one semicolon-separated string and pass it
 * to the string overload. That overload builds a plain-text mail, saves it as a .msg file and
 * opens the file through the shell. UploadEventsToOutlook replaces the "DALNETIX" calendar
 * appointments in a date range with one appointment per activity. ImportICalendars writes
 * iCalendar text to an .ics file and opens it as a shared calendar. COM references are released
 * through SafeReleaseComObject.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values;
using Serilog;

namespace welvolor.dalnetix.Client.Win.Base.Services
{
    /// <summary>
    /// Utility class in order to send email via Outlook in many ways
    /// </summary>
    public static class OutlookUtil
    {
        /// <summary>
        /// The context type is object, so entries carry System.Object as their source context.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<object>();
        public static void SendEmail(List<PersonBO> pReceivers)
        {
            // Addresses are joined with ';' and no leading separator, so "a@x" then "b@y" gives
            // "a@x;b@y".
            StringBuilder? email = new StringBuilder();
            foreach(PersonBO VARIABLE in pReceivers)
            {
                // The workplace is loaded before its address is read.
                VARIABLE.Workplace.ensureLoaded(false, false, true, false);
                // Entries without an address, or with an empty work e-mail, add nothing.
                if(VARIABLE.Workplace?.Values?.Address != null && VARIABLE.Workplace.Values.Address.EmailWork != "")
                    email.Append((email.ToString() == "")
                        ? VARIABLE.Workplace.Values.Address.EmailWork
                        : ";" + VARIABLE.Workplace.Values.Address.EmailWork);
            }
            // When no address was collected, Outlook is not started at all.
            if(email.ToString() != string.Empty)
                SendEmail(email.ToString());
        }

        public static void SendEmail(List<InstitutionBO> pReceivers)
        {
            StringBuilder? email = new StringBuilder();
            foreach(InstitutionBO VARIABLE in pReceivers)
            {
                // Each institution is loaded before its address is read. The joining rule is the
                // same as in the person overload.
                VARIABLE.ensureLoaded();
                if(VARIABLE.Values?.Address != null && VARIABLE.Values.Address.EmailWork != "")
                {
                    email.Append((email.ToString() == "")
                    ? VARIABLE.Values.Address.EmailWork
                    : ";" + VARIABLE.Values.Address.EmailWork);
                }
            }
            if(email.ToString() != string.Empty)
                SendEmail(email.ToString());
        }

        /// <summary>
        /// The addresses go to BCC, so no recipient sees the others. An empty attachment path or
        /// subject leaves that part unset.
        /// </summary>
        public static void SendEmail(string pEmailAdresses, string attachmentFilePath = "", string subject = "")
        {
            try
            {
                // These are declared outside the inner try so that the finally block can release
                // whatever was created.
                Application olApp = null;
                MailItem? olMailItem = null;
                var msgPath = "";
                try
                {
                    olApp = new Application();

                    olMailItem = (MailItem)olApp.CreateItem(OlItemType.olMailItem);
                    olMailItem.BCC = pEmailAdresses;
                    olMailItem.BodyFormat = OlBodyFormat.olFormatPlain;
                    olMailItem.Importance = OlImportance.olImportanceNormal;
                    olMailItem.Body = "";
                    if(!string.IsNullOrEmpty(subject))
                        olMailItem.Subject = subject;
                    if(!string.IsNullOrEmpty(attachmentFilePath))
                        olMailItem.Attachments.Add(attachmentFilePath, System.Type.Missing, System.Type.Missing, System.Type.Missing);

                    // With no export folder the random name is placed in the temp folder.
                    msgPath = AppSession.Instance.SystemInfo.Values.ExportFolder ?? System.IO.Path.GetTempPath();
                    // GetRandomFileName supplies a unique name in the chosen folder.
                    msgPath = Path.Combine(msgPath, Path.GetRandomFileName());
                    // A random name such as "k3x9p2qa.zwe" becomes "k3x9p2qa.msg".
                    msgPath = Path.ChangeExtension(msgPath, "msg");
                    // The mail is only saved, never sent here; the user sends it from the opened
                    // message.
                    olMailItem.SaveAs(msgPath, OlSaveAsType.olMSGUnicode);

                    ProcessStartInfo processStartInfo = new ProcessStartInfo()
                    {
                        FileName = msgPath,
                        UseShellExecute = true
                    };
                    var pr = new Process()
                    {
                        StartInfo = processStartInfo,
                    };
                    // UseShellExecute lets the program registered for .msg files open it.
                    pr.Start();
                }
                catch(System.Exception ex)
                {
                    // msgPath is still empty if the failure happened before the path was built.
                    Log.Error("Displaying email message {0} in Outlook failed with '{1}'", msgPath, ex);
                    AppSession.showErrorMessage(ex);
                }
                finally
                {
                    // Runs on success and on failure; null references are skipped by
                    // SafeReleaseComObject.
                    SafeReleaseComObject(olMailItem);
                    SafeReleaseComObject(olApp);
                }
            }
            catch(System.Exception ex)
            {
                // Catches what escapes the inner handlers, such as failures while showing the
                // error or releasing the COM objects.
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Releases repeatedly until the count reaches zero, so every reference held by the wrapper
        /// is dropped. Null and non-COM objects return at once.
        /// </summary>
        private static void SafeReleaseComObject(object pObject)
        {
            if(pObject == null || !Marshal.IsComObject(pObject))
                return;

            while(Marshal.ReleaseComObject(pObject) > 0) { }
        }

        /// <summary>
        /// Replaces the "DALNETIX" appointments in the range with one appointment per activity;
        /// returns false on any error, possibly after part of the work is done.
        /// </summary>
        public static bool UploadEventsToOutlook(List<ActivityVO> pActivities, DateTime pDateFrom, DateTime pDateTo)
        {
            try
            {
                Application olApp = new Application();
                // "mapi" is the namespace type Outlook supports.
                NameSpace olNS = olApp.GetNamespace("mapi");
                MAPIFolder oMAPIFol = olNS.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
                Items mWorkingItems = oMAPIFol.Items;
                AppointmentItem appt = null;
                // Outlook collections are 1-based, and deleting an item shifts the ones after it.
                // Walking backward from Count keeps the remaining indexes valid.
                for(int l = mWorkingItems.Count; l > 0; l--)
                {
                    var app = mWorkingItems[l] as AppointmentItem;
                    if(app != null)
                    {
                        // A failing item is skipped, so one bad entry does not stop the deletion
                        // pass.
                        try
                        {
                            // Only appointments tagged "DALNETIX" are removed, so the user's own
                            // entries stay.
                            if(app.Categories == "DALNETIX")
                            {
                                // Only dates are compared. With a range from the 3rd to the 5th,
                                // an appointment on the 5th from 14:00 to 16:00 is deleted, while
                                // one running from the 2nd to the 3rd is kept.
                                if(DateTime.Compare(app.Start.Date , pDateFrom.Date) >= 0 )
                                    if(DateTime.Compare(app.End.Date , pDateTo.Date) <=0)
                                        app.Delete();
                            }
                        }
                        catch(System.Exception) { }
                    }
                }

                foreach(ActivityVO activity in pActivities)
                {
                    // By default the subject is the activity type name and the location is a
                    // single space. The referenced-object branches below overwrite both.
                    appt = (AppointmentItem)olApp.CreateItem(OlItemType.olAppointmentItem);
                    ActivityBO activityBO = new ActivityBO(activity);
                    appt.Subject = activityBO.Values.Type.TypeName;
                    // For example "Visit: Smith (note) (plan)". Each parenthesised part is left
                    // out when its text is empty.
                    appt.Body = activityBO.Values.Type.TypeName + ": " + activityBO.getReferencedObjectPrintName()+
                        ((activityBO.Values.Notes != "") ? " (" + activityBO.Values.Notes + ")" : "")+ 
                        ((activityBO.Values.PlanNote != "") ? " (" + activityBO.Values.PlanNote + ")" : "");
                    appt.Location = " ";
                    // For an address or organisation reference, contact details are appended and
                    // the city becomes the location. The subject becomes the referenced object's
                    // print name.
                    if(activityBO.Values.ReferencedObjectTypeGroup == TypeVO.TypeGroup.Addresses)
                    {
                        AddressBO address = new AddressBO(activityBO.Values.ReferencedRelatedObject1 as AddressVO);
                        address.ensureLoaded();
                        appt.Body += "\r\n" + address.Values.PrintName + " , tel: " + address.Values.PhoneWork1 +
                            ((address.Values.EmailWork != "") ? " , email: " + address.Values.EmailWork : "");
                        appt.Location = address.Values.City;
                        appt.Subject = activityBO.getReferencedObjectPrintName();
                    }
                    else if(activityBO.Values.ReferencedObjectTypeGroup == TypeVO.TypeGroup.Organization)
                    {
                        WorkplaceBO workplace = new WorkplaceBO(activityBO.Values.ReferencedRelatedObject1 as WorkplaceVO);
                        workplace.ensureLoaded(false, false, true, false);
                        appt.Body += "\r\n" + workplace.Values.Address.PrintName + " , tel: " + workplace.Values.Address.PhoneWork1 +
                            ((workplace.Values.Address.EmailWork != "") ? " , email: " + workplace.Values.Address.EmailWork : "");
                        appt.Location = workplace.Values.Address.City;
                        appt.Subject = activityBO.getReferencedObjectPrintName();
                    }
                    else if(activityBO.Values.Targets != null)
                    {
                        // Collects each target's city once. A target with no usable address
                        // contributes the empty string.
                        List<string> cities = new List<string>();
                        foreach(ActivityTargetVO item in activityBO.Values.Targets)
                        {
                            string city = "";
                            if(item.Person != null)
                            {
                                appt.Body += "\r\n" + item.Person.PrintName;
                                if(item.Person.Workplaces != null && item.Person.Workplaces.Count > 0)
                                {
                                    TelsaVio.Core.Values.WorkplaceVO workplace =
                                           item.Person.Workplaces.FirstOrDefault(z => (z.Primary == item.Person.Workplaces.Max(x => x.Primary)));
                                    if(workplace != null && workplace.Address != null)
                                    {
                                        appt.Body += " : " + workplace.Address.PrintName + " , tel: " + workplace.Address.PhoneWork1
                                              + ((workplace.Address.EmailWork != "") ? " , email: " + workplace.Address.EmailWork : "");
                                        city = workplace.Address.City;
                                    }

                                }
                            }
                            else if(item.Institution != null)
                            {
                                appt.Body += "\r\n" + item.Institution.PrintName;
                                if(item.Institution.Address != null)
                                {
                                    appt.Body += item.Institution.Address.PrintName + " , tel: " + item.Institution.Address.PhoneWork1
                                        + ((item.Institution.Address.EmailWork != "") ? " , email: " + item.Institution.Address.EmailWork : "");
                                    city = item.Institution.Address.City;
                                }

                            }
                            if(!cities.Contains(city))
                                cities.Add(city);
                        }
                        // Cities "Graz" and "Linz" give the location "Graz, Linz".
                        appt.Location = string.Join(", ", cities.ToArray());
                    }

                    // Combines the schedule day's date with the time of day from TimeStart, and
                    // for End from TimeEnd.
                    appt.Start = new DateTime(activityBO.Values.ScheduleDay.Date.Year , activityBO.Values.ScheduleDay.Date.Month , activityBO.Values.ScheduleDay.Date.Day , activityBO.Values.TimeStart.Hour , activityBO.Values.TimeStart.Minute , activityBO.Values.TimeStart.Second);
                    appt.End = new DateTime(activityBO.Values.ScheduleDay.Date.Year , activityBO.Values.ScheduleDay.Date.Month , activityBO.Values.ScheduleDay.Date.Day , activityBO.Values.TimeEnd.Hour , activityBO.Values.TimeEnd.Minute , activityBO.Values.TimeEnd.Second);
                    // When both times are midnight, the appointment is set to a zero-length slot
                    // at 08:00 on that day.
                    if(appt.Start.TimeOfDay == System.TimeSpan.Zero)
                    {
                        if(appt.End.TimeOfDay == System.TimeSpan.Zero)
                        {
                            appt.Start = activityBO.Values.ScheduleDay.Date.AddHours(8);
                            appt.End = activityBO.Values.ScheduleDay.Date.AddHours(8);
                        }
                    }

                    // This category is how the next upload finds and deletes these appointments
                    // again.
                    appt.Categories = "DALNETIX";
                    // The activity id is stored in two fields, which links the appointment back to
                    // its activity.
                    appt.Resources = activityBO.Values.Id.ToString();
                    appt.BillingInformation = activityBO.Values.Id.ToString();
                    appt.ReminderSet = false;
                    appt.Save();
                }
                // References are released in reverse order of acquisition.
                SafeReleaseComObject(appt);
                SafeReleaseComObject(mWorkingItems);
                SafeReleaseComObject(oMAPIFol);
                SafeReleaseComObject(olNS);
                SafeReleaseComObject(olApp);
            }
            catch(System.Exception)
            {
                // Appointments already deleted or saved remain in place when false is returned.
                return false;
            }
            return true;
        }

        public static void ImportICalendars(string ICalendar)
        {
            Application olApp = new Application();
            var outputDir = CommonGuiServices.getEncryptedDirectory();
            // A null directory ends the import before any file is written.
            if(outputDir == null)
                return;
            // Gives the fixed name "ICalendar.ics", so each call overwrites the previous file in
            // that directory.
            var zipFileName = System.IO.Path.ChangeExtension("ICalendar", "ics");
            var localZipFileName = System.IO.Path.Combine(outputDir, zipFileName);
            StreamWriter sw = new StreamWriter(localZipFileName);
            sw.WriteLine(ICalendar);
            sw.Close();
            NameSpace? olNS = olApp.GetNamespace("mapi");
            MAPIFolder? oMAPIFol = olNS.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
            Items? mWorkingItems = oMAPIFol.Items;
            try 
            {
                var exists = System.IO.File.Exists(localZipFileName);
                // OpenSharedFolder given an .ics path opens it as a calendar, and Display shows
                // it. Any failure here is swallowed.
                dynamic fol = olNS.OpenSharedFolder(localZipFileName);
                if(fol != null)
                    fol.Display();
            }
            catch { }           
            
            SafeReleaseComObject(olApp);
        }


    }
}
