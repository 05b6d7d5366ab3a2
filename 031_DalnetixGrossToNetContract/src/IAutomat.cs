/*
 * Single-method contract in which ProcessData reports its outcome only as a bool.
 */
namespace Dalnetix.GrossToNet.Contract
{
    public interface IAutomat
    {
        bool ProcessData();
    }
}
