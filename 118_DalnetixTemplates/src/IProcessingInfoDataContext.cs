using Welvolor.Templates;


namespace Dalnetix.Templates
{
    /// <summary>
    /// Definisce le caratteristiche minime del template di elaborazione
    /// </summary>
    public interface IProcessingInfoDataContext
    {
        /// <summary>
        /// The one member any processing template context must supply.
        /// </summary>
        DalnetixProcessingInfo ProcessingInfo { get; set; }
    }
}
