/*
 * Holds a presentation record with its name, URL, raw byte content, icon, manifest text, version
 * and a linked questionnaire, built on BaseVO.
 */
using TelsaVio.Core.Values;
using System;

namespace welvolor.dalnetix.Core.Values.CLM
{
    public class PresentationVO : BaseVO
    {
        public String Name { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// Data and Icon are plain byte arrays that stay null until assigned.
        /// </summary>
        public byte[] Data { get; set; }
        public String Type { get; set; }
        public int Version { get; set; }
        public StdQuestionaireVO StdQuestionaire { get; set; }
        public String Manifest { get; set; }
        public byte[] Icon { get; set; }
        public String Description { get; set; }
        public String CRC { get; set; }


        #region Constructors
        public PresentationVO() { }
        /// <summary>
        /// Sets only Id; all other members stay at their defaults.
        /// </summary>
        public PresentationVO(Guid pId) { Id = pId; }
        #endregion
    }
}
