/*
 * Exception built from a string.Format pattern. Its ToString returns only the message, leaving out
 * the type name and stack trace.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.DataProcess
{
    public class ProcessException : Exception
    {
        public ProcessException(string format, params object[] args) : base(string.Format(format, args)){}
        public override string ToString()
        {
            return Message;
        }
    }
}
