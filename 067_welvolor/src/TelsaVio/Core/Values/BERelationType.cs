namespace TelsaVio.Core.Values
{
    /// <summary>
    /// Entity type number of the object at one end of a business-entity relation, as the tables are
    /// numbered (persons are T0010).
    /// </summary>
    public enum BERelationType
    {
        PERSON = 10
    }
}
