using PRIVONOR.Core.Query;
using PRIVONOR.Eforms.Contract.Dto;
using System;

namespace PRIVONOR.Eforms.Contract.Queries
{
    /// <summary>
    /// Fills a form in for the person or institution chosen as its client.
    /// </summary>
    public class SelectClientQuery : IQuery<SelectClientResult>
    {
        public enum ClientType
        {
            Person,
            Institution
        }

        public Guid Id { get; set; }

        public ClientType Type { get; set; }

        public string Key { get; set; }

        public FormDto Form { get; set; }
    }
}
