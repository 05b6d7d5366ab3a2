/*
 * Business object for presentations that also serves as ICompressedContent. Its key is the id as a
 * string, its compressed data is the Data byte array held in Values, and its CRC comes from the
 * data object. Static helpers load the presentation for a questionnaire and write or measure the
 * binary data by presentation id.
 */
using System;

using welvolor.Common.Utils;

using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Data.Sql.CLM;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.CLM;

using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;

namespace welvolor.dalnetix.Core.Objects
{
    public class PresentationBO : BaseBO<PresentationVO, PresentationDO>, ICompressedContent
    {
        public PresentationBO()
        {
        }

        public PresentationBO(PresentationVO pVO) : base(pVO)
        {
        }

        public static PresentationVO GetForQuestionaire(StdQuestionaireVO quest)
        {
            return PresentationDO.Instance.GetForQuestionaire(quest);
        }

        public static long SaveBinaryData(byte[] data, Guid presentaionID)
        {
            return PresentationDO.Instance.SaveBinaryData(data, presentaionID);
        }

        public static Int32 GetBinaryDataLength(Guid pId)
        {
            // The data object's result is cast explicitly to Int32 before it is returned.
            return (Int32)PresentationDO.Instance.GetBinaryDataLength(pId);
        }

        #region ICompressedContent Members

        public int GetCrc()
        {
            return PresentationDO.Instance.GetCRC(Values);
        }

        public string GetKey()
        {
            return Values.Id.ToString();
        }

        public byte[] GetCompressedData()
        {
            // Returns the array held in Values as it stands; nothing is compressed here.
            return Values.Data;
        }

        #endregion

        /// <summary>
        /// An instance method, but it uses only the id argument and ignores Values.
        /// </summary>
        public byte[] GetBinaryData(Guid presentaionID)
        {
             return PresentationDO.Instance.GetBinaryData(presentaionID);
        }


    }
}
