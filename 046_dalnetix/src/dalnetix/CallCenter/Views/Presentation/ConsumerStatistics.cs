/*
 * Collects one consumer's figures for today (average response and call duration, call and idle
 * time, call count) with the calls themselves and a flag for showing detail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.CallCenter.Service.Contract.Dto;

namespace Dalnetix.CallCenter.Views.Presentation;

public class ConsumerStatistics
{
	public TimeSpan AverageResponseTimeToday { get; set; }
	public TimeSpan AverageCallDurationToday { get; set; }
	public TimeSpan CallTimeToday { get; set; }
	public TimeSpan IdleTimeToday { get; set; }
    public int CallsToday { get; set; }
    public List<CallDto> Calls { get; set; }
    public bool IsDetailVisible { get; set; }
    
    public ConsumerDto Consumer { get; set; }
    
    public string Extension
    {
        get
        {
            // Uses the consumer's first extension number, or an empty string when there is none.
            // Consumer must be set before this is read.
            var ext = Consumer.Extensions.FirstOrDefault();
            return ext != null ? ext.Number :string.Empty;
        }
    }
}
