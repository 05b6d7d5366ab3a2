using Welvolor.Templates;
using System.Collections.Generic;

namespace Dalnetix.Templates
{
    /// <summary>
    /// Carries the rendering input and flags together with the data context that supplies the
    /// content.
    /// </summary>
    public interface IDalnetixDataAdapter : IDataAdapter
    {
        IDalnetixDataContext GetContext();
        /// <summary>
        /// Replaces the context that GetContext returns and that PrepareData works from.
        /// </summary>
        void SetData(IDalnetixDataContext context);
        /// <summary>
        ///       specifica se l'input è formato PDF
        /// </summary>
        bool IsPdf { get; set; }

        /// <summary>
        /// Specifica se è stato richiesto l'invio dell'immagine di sfondo
        /// </summary>
        bool IncludeSeed { get; set; }

        /// <summary>
        /// Indica se si sta utilizzando il renderer di DocX
        /// </summary>
        bool UseDocX { get; set;}

        /// <summary>
        /// rappresenta l'immagine di sfondo in formato byte array
        /// </summary>
        byte[] SeedImage { get; set; }

        /// <summary>
        /// Proprietà necessaria per indicare la login del creatore del documento, 
        /// in situazioni di firma virtuale massiva
        /// </summary>
        string CreateUserLogin { get; set; }

        /// <summary>
        /// Elenco dei parametri da passare alla fase di rendering
        /// </summary>
        Dictionary<string, object> XSLTParameters { get; set; }

        /// <summary>
        /// Metodo che prepara i dati da trasmettere in elaborazione
        /// </summary>
        void PrepareData();
    }
}
