/*
 * Pairs a processed object with its record type, a status and an optional message, all fixed at
 * construction.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using System;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers
{
    public class RecordObject
    {
        public readonly object Object;
        public readonly RecordType Record;
        public readonly RecordStatus Status;
        public readonly string Message;

        /// <summary>
        /// Rejects a null object and sets the status to Insert with no message.
        /// </summary>
        public RecordObject(object obj, RecordType record)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            this.Object = obj;
            this.Record = record;
            this.Status = RecordStatus.Insert;
        }

        /// <summary>
        /// Takes the status and the message from the caller.
        /// </summary>
        public RecordObject(object obj, RecordType record, RecordStatus status, string message)
        {
            this.Object = obj;
            this.Record = record;
            this.Status = status;
            this.Message = message;
        }
    }
}
