/*
 * Runs the full export but never emails: SendEmails always returns false.
 */
using Welvolor.StateMachine;

namespace Dalnetix.Contract.Service.StateMachine
{
    public class SyteviaExportPdfAction : SyteviaExportAction
    {
        protected override bool SendEmails
        {
            get
            {
                return false;
            }
        }
    }
}
