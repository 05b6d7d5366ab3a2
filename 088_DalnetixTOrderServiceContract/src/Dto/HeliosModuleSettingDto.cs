/*
 * Holds document settings for each FSM type in a dictionary keyed by string, plus the Guid of the
 * initial transition used for imported orders.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class HeliosModuleSettingDto
    {
        public Dictionary<string, HeliosFSMTypeSettingDto> FsmTypeSettingDictionary { get; set; }
        public Guid InitialTransitionForImportedOrder { get; set; }
    }


    public class HeliosFSMTypeSettingDto
    {
        /// <summary>
        /// Rada dokladu pro generovane doklady
        /// </summary>
        public string RadaDokladu { get; set; }
        public string RadaDokladuNeplatceDph { get; set; }
        public string RadaDokladuKsZdarma { get; set; }
        public string RadaDokladuKsZdarmaNeplatceDph { get; set; }
        public string Sklad { get; set; }
        /// <summary>
        /// Both split thresholds are nullable decimals, so "not set" can be told apart from zero;
        /// ProvadetDeleniObjednavek is a separate boolean switch.
        /// </summary>
        public decimal? MinimalValueForSplit { get; set; }
        public decimal? MinimalValueOfSplitPart { get; set; }
        public bool ProvadetDeleniObjednavek { get; set; }
    }
}
