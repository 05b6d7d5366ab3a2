/*
 * Defines small models for a consulting exploration step. Each constructor replaces null defaults
 * with empty strings, and ObjectWithValue also creates a nested ObjectWithType, so a new instance
 * can be read without null checks.
 */
using Dalnetix.Core.Dto;

namespace WebClient.Mobile.Models.Consulting
{
    public class ObjectWithValue
    {
        public ObjectWithValue()
        {
            Type = new ObjectWithType();
        }

        public decimal Value { get; set; }
        public ObjectWithType Type { get; set; }
    }
    public class ObjectWithType
    {
        public ObjectWithType()
        {
            Name = string.Empty;
            Id = string.Empty;
        }
        public string Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Only this class implements ISupportsLogging, not the two helper classes above.
    /// </summary>
    public class ExplorationModel : ISupportsLogging
    {
        public ExplorationModel()
        {
            Mark = string.Empty;
            ServicesOk = string.Empty;
            Recommend = string.Empty;
            ClientProgram = string.Empty;
        }

        public string Mark { get; set; }
        public string ServicesOk { get; set; }
        /// <summary>
        /// Exclusive is the one numeric field, a decimal that defaults to 0.
        /// </summary>
        public decimal Exclusive { get; set; }
        public string Recommend { get; set; }
        public string ClientProgram { get; set; }
    }
}
