namespace Dalnetix.Core.Calculation
{
    /// <summary>
    /// 计算管理器
    /// </summary>
    public interface ICalculationManager
    {
        /// <summary>
        /// 获取当前计算器
        /// </summary>
        ICalculator Calculator { get; }

        /// <summary>
        /// 获取指定计算器
        /// </summary>
        ICalculator GetCalculator(string name);

        /// <summary>
        /// 计算器配置导出
        /// </summary>
        object GetCalculatorSettings(string name, string formater);
    }
}
