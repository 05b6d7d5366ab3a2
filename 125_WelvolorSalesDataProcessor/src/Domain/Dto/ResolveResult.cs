using System;
using System.Collections.Generic;

namespace Welvolor.SalesDataProcessor.Domain.Dto
{
    /// <summary>
    /// A file received by e-mail and what it was recognised as: its type and the distributor branch
    /// it comes from, or the problem met.
    /// </summary>
    public class ResolveResult
    {
        public ResolveResult()
        {
        }

        public ResolveResult(string fileName, string fullPath, string messageSubject, string messageId, string messageBody)
        {
            FileName = fileName;
            FullPath = fullPath;
            MessageSubject = messageSubject;
            MessageId = messageId;
            MessageBody = messageBody;
        }

        public string FileName { get; set; }
        public string FullPath { get; set; }
        public string MessageSubject { get; set; }
        public string MessageId { get; set; }
        public string MessageBody { get; set; }
        public TypeOfFile TypeOfFile { get; set; }
        public ProblemSeverityType Severity { get; set; }
        public string Problem { get; set; }
        public int DistributorId { get; set; }
        public int DistributorBranchId { get; set; }
        public string DistributorBranchName { get; set; }
        public bool AlreadyExists { get; set; }
    }
}
