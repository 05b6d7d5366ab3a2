/*
 * Defines the contract for a calculator that holds a general list of calculations and named groups
 * of test-related ones, applies them to an object through Calculate, and exports its settings.
 */
using System.Collections.Generic;

namespace Dalnetix.Core.Calculation
{
    public interface ICalculator
    {
        IList<ICalculation> Calculations { get; set; }

        /// <summary>
        /// 和测试相关的预运算指标集合(按语义功能分)
        /// </summary>
        IDictionary<string, List<ICalculation>> SpecialCalculations { get; set; }

        void Initilize();

        T Calculate<T>(T o);

        void AddCalculation(ICalculation cal, string key = null);

        void RemoveCalculation(string id, string key = null);

        void Reset();

        /// <summary>
        /// 导出计算器配置
        /// </summary>
        object ExportSettings();
    }
}
