/*
 * A serializable triple of Id, name and key. Clone returns a new instance with the same three
 * values, typed as Object.
 */
using System;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator;

namespace Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator
{
    [Serializable]
    public class QuestionairePickerDto
    {

        #region Properties
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
        #endregion

        #region Methods
        public Object Clone()
        {
            return new QuestionairePickerDto()
            {
                Id = this.Id,
                Name = this.Name,
                Key = this.Key
            };
        }

        #endregion
    }
}
