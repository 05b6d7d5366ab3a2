/*
 * Wraps a GroupKeys value for data binding, exposing a key string and a display text for it. Both
 * properties switch over the same six groups and fall back to "Other" for any other value.
 */
using System.Diagnostics.CodeAnalysis;
namespace Welvolor.Dalnetix.AdminTool.VO.Activities
{
    /// <summary>
    /// wrapper around enum for databinding
    /// </summary>
    public class ActivityGroupVO
    {
        public GroupKeys Group { get; set; }

        public string Key
        {
            get
            {
                // Each listed key equals its enum member name. The fallback "Other" matches
                // GroupKeys.Other.ToString(), which is the value ActivityDetailVO.IsVisit treats
                // as not a visit.
                switch (this.Group)
                {
                    case GroupKeys.PersonVisit:
                        return "PersonVisit";
                    case GroupKeys.InstitutionVisit:
                        return "InstitutionVisit";
                    case GroupKeys.DoubleVisitWithAssessment:
                        return "DoubleVisitWithAssessment";
                    case GroupKeys.DoubleVisitSummary:
                        return "DoubleVisitSummary";
                    case GroupKeys.DoubleVisitNoTarget:
                        return "DoubleVisitNoTarget";
                    case GroupKeys.MultiTarget:
                        return "MultiTarget";

                    default:
                        return "Other";
                }
            }
        }

        public string Text
        {
            get
            {
                // Uses the same cases as Key, with the words separated by spaces; a group missing
                // from the list shows as "Other".
                switch (this.Group)
                {
                    case GroupKeys.PersonVisit:
                        return "Person Visit";
                    case GroupKeys.InstitutionVisit:
                        return "Institution Visit";
                    case GroupKeys.DoubleVisitWithAssessment:
                        return "Double Visit With Assessment";
                    case GroupKeys.DoubleVisitSummary:
                        return "Double Visit Summary";
                    case GroupKeys.DoubleVisitNoTarget:
                        return "Double Visit No Target";
                    case GroupKeys.MultiTarget:
                        return "Multi Target";

                    default:
                        return "Other";
                }
            }

        }
    }
}
