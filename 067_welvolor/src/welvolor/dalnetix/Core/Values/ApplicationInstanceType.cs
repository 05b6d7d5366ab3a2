/*
 * Lists application instance kinds; only the first five have explicit numbers.
 */
namespace welvolor.dalnetix.Core.Values
{
    public enum ApplicationInstanceType
    {
        Other = 0,
        Test = 1,
        Live = 2,
        All = 3,
        Simulation = 4,
        /// <summary>
        /// Server and the members after it count on implicitly from 5 to 10.
        /// </summary>
        Server,
        ClientWin,
        EthicalClient,
        None,
        Undefined,
        dalnetixDefault
    }
}
