/*
 * Holds a list of Webhook records under items, which stays null until assigned; record equality
 * compares that array by reference.
 */
using System.Net;
using System.Text.Json.Serialization;
using PRIVONOR.Configuration;
using Dalnetix.Common.Business;
using Newtonsoft.Json;
using Serilog;
using static System.Net.WebRequestMethods;

namespace PRIVONOR.DigisignApi
{
    public record Webhooks
    {
        public Webhook[]? items { set; get; }
    }
}
