/*
 * Holds two text lines for a tab header, raising a change notification for a line only when its
 * new value differs ordinally from the old one.
 */
using System;
using dalnetix.Client.Presentation.Shared;



namespace Dalnetix.Consulting.Presentation
{
    public class TabViewModelTwoLines:BaseViewModel
    {
        private string line1;
        private string line2;

        public string Line1
        {
            get { return line1; }
            set 
            {
                // For example, "Abc" to "abc" notifies, while null to null does not.
                if(String.Equals(line1, value, StringComparison.Ordinal))
                {
                    return;
                }
                line1 = value;
                RaisePropertyChanged("Line1");
            }
        }

        public string Line2
        {
            get { return line2; }
            set 
            {
                if (String.Equals(line2, value, StringComparison.Ordinal))
                {
                    return;
                }
                line2 = value;
                RaisePropertyChanged("Line2"); 
            }
        }
    }
}
