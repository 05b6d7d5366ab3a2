/*
 * Connection kinds; DataBase takes the value 2, the next after Live.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE.Data
{
    public enum ConnectionType { Test = 0, Live  = 1,
 DataBase }
}
