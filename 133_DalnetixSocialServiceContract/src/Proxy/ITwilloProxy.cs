/*
 * Defines the shapes used by a meeting proxy. A CreateMeetQuery goes into Meet and a
 * CreateMeetResult comes back. Info and FindMeet each look up a MeetInfo by hash, and Get returns
 * a string for a room, an identity and a customer.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Social.Service.Contract.Dto;

namespace Dalnetix.Social.Service.Contract.Proxy
{
    public class CreateMeetQuery
    {
        public CreateMeetQuery()
        {
            // Data starts empty, so callers can add entries at once. Participants has no default
            // and stays null.
            Data=new Dictionary<string, string>();
        }
        public string Identity { get; set; }
        public IDictionary<string,string> Data { get; set; }

        public string Customer { get; set; }
        public IList<string> Participants { get; set; }
       
        public MeetType Type { get; set; }

        public DateTime? ValidTo { get; set; }
    }

    public class CreateMeetResult
    {
        public string Url { get; set; }

        public string MeetCode { get; set; }

        public string Token { get; set; }
        public string Room { get; set; }
    }

    public class MeetInfo
    {
        public string Identity { get; set; }
        public string Room { get; set; }
        public string Hash { get; set; }
        public string Token { get; set; }       

        public string Customer { get; set; } 
        public string Url { get; set; }
        public string Error { get; set; }
        public IList<string> Participants { get; set; }

        /// <summary>
        /// Every new instance starts with RoomType set to "Go" unless the caller sets it.
        /// </summary>
        public string RoomType { get; set; }="Go";
        
    }

    /// <summary>
    /// Meet has the value 0, so a CreateMeetQuery whose Type is never set asks for Meet.
    /// </summary>
    public enum MeetType 
    { 
        Meet,
        Conference
    }

    public interface ITwilioProxy
    {
        CreateMeetResult Meet(CreateMeetQuery q);

        MeetInfo Info(string hash);

        MeetInfo FindMeet(string hash);

        string Get(string room, string identity, string customer);
    }
}
