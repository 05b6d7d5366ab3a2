/*
 * Names an export provider by string and lists the order Guids to include.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Queries.Order
{
    public class ToGenerateFileContentByExportProviderQuery
    {
        public string exportProviderName { get; set; }        
        public List<Guid> orders { get; set; }               
    }
}
