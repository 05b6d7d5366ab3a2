/*
 * Describes how a presentation is run: configuration text, the names of the data provider, runner
 * and adapter classes, its Url, Data and Type, and a list of action entries. Each action entry
 * names an action class and is flagged as initial or final.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using System;
    using System.Collections.Generic;

    public class ClmPresentationConfigDto
    {
        public string Id { get; set; }

        public string Configuration { get; set; }

        public string DataProviderClass { get; set; }

        public string RunnerClass { get; set; }

        public string AdapterClass { get; set; }

        public bool ShowBar { get; set; }

        public virtual string Url { get; set; }

        public virtual string Data { get; set; }

        public virtual string Type { get; set; }

        public IList<ClmActionConfigDto> Actions { get; set; }

        /// <summary>
        /// Activity types are listed as strings here, unlike the Guid lists on ClmAppDto.
        /// </summary>
        public IList<string> ActivityTypes { get; set; }
    }

    public class ClmActionConfigDto
    {
        public string Id { get; set; }

        public bool IsInitialAction { get; set; }

        public bool IsFinalAction { get; set; }

        public string ActionClass { get; set; }
    }
}
