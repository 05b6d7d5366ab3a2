using Dalnetix.Common.Service.Contract.Dto;
using TelsaVio.Core.Values.Finance.Contract;
using System;
using System.Xml.Serialization;

namespace TelsaVio.Core.Values
{
    /// <summary>
    /// Value object pattern class reference for entity in database table Note.
    /// Table description of this entity is as follows: Notes made to an object.
    /// </summary>
    public class NoteVO : BaseVO
    {

        #region Public overridden properties

        /// <summary>
        /// Fixed sync name used for every note.
        /// </summary>
        public override string SyncName
        {
            get { return "Note"; }
        }

        #endregion Public overridden properties

        #region Public properties

        /// <summary>
        /// Caption
        /// </summary>
        public String Caption { get; set; } = "";

        /// <summary>
        /// TextPlain
        /// </summary>
        public String TextPlain { get; set; } = "";

        /// <summary>
        /// TextRTF
        /// </summary>
        public String TextRTF { get; set; } = "";

        #endregion Public properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the NoteVO class.
        /// </summary>
        public NoteVO()
            : base()
        { }

        /// <summary>
        /// Initializes a new instance of the NoteVO class with a unique identifier of the object.
        /// </summary>
        /// <param name="pId">
        /// Unique object identifier.
        /// </param>
        public NoteVO(Guid pId)
            : base(pId)
        { }

        #endregion Constructors

        #region Public fielded properties

        /// <summary>
        /// Can user edit this note?
        /// </summary>
        public Boolean Editable { get; set; }

        /// <summary>
        /// Owner - referenced object.
        /// </summary>
        [XmlIgnore]
        public IValueObject ReferencedObject { get; set; }

        /// <summary>
        /// Reference on another object owned by Owner.
        /// </summary>
        [XmlIgnore]
        public IValueObject ReferencedRelatedObject1 { get; set; }

        /// <summary>
        /// Reference on another object owned by Owner.
        /// </summary>
        [XmlIgnore]
        public IValueObject ReferencedRelatedObject2 { get; set; }

        /// <summary>
        /// Who made the note - if user is owner.
        /// </summary>
        [XmlIgnore]
        public IValueObject Owner { get; set; }

        /// <summary>
        /// Type of note.
        /// </summary>
        public NoteTypeVO Type { get; set; }

        /// <summary>
        /// Number of attachments.
        /// </summary>
        public Int32 AttachmentCount { get; set; }
    
        /// <summary>
        /// Representuje dátum kedy bol às odoslaný
        /// </summary>
        public DateTime SentDate { get; set; }

        /// <summary>
        /// Representuje meno òivate¾a ktorý as preèítal
        /// </summary>
        public String SentTo { get; set; }

        #endregion Public fielded properties

        /// <summary>
        /// Konvertuje DTO na VO.
        /// </summary>
        /// <param name="dto">
        /// DTO obsahujúce dáta na konverziu do VO.
        /// </param>
        /// <returns>
        /// VO so skonvertovanými dátami.
        /// </returns>
        public static NoteVO ConvertFromDto(NoteDto dto)
        {
            // AttachmentCount always starts at 0 and ReferencedObject starts null; the switch
            // below fills ReferencedObject only for the known DTO subtypes.
            var vo =
                new NoteVO(dto.Id)
                {
                    Caption = dto.Caption,
                    Owner =
                        new UserVO(dto.OwnerUserId)
                        {
                            UserName = dto.Owner?.PrintName
                        },
                    Type = TypeVO.ConvertFromDto<NoteTypeVO>(dto.NoteType),
                    AttachmentCount = 0,
                    Editable = dto.IsEditable,
                    TextPlain = dto.TextPlain,
                    TextRTF = dto.TextRtf,
                    ReferencedObject = null,
                    SentDate = dto.SentDate,
                    SentTo = dto.SentTo,
                    CreatedDate = dto.AddDate
                };

            // Any other DTO subtype leaves ReferencedObject null.
            switch (dto)
            {
                case PersonNoteDto personNoteDto:
                    // Only the id and the names are copied; Person must be non-null here or this
                    // throws.
                    vo.ReferencedObject =
                        new PersonVO(personNoteDto.Person.Id)
                        {
                            FirstName = personNoteDto.Person.FirstName,
                            LastName = personNoteDto.Person.LastName
                        };
                    break;
                case InstitutionNoteDto institutionNoteDto:
                    vo.ReferencedObject =
                        new InstitutionVO(institutionNoteDto.Institution.Id)
                        {
                            CompanyName = institutionNoteDto.Institution.Name
                        };
                    break;
                case Dalnetix.Contract.Service.Contract.Dto.ContractNoteDto contractNoteDto:
                    vo.ReferencedObject =
                        new ContractVO(contractNoteDto.Contract.Id);

                    // The contract state is kept as the first related object.
                    vo.ReferencedRelatedObject1 =
                        TypeVO.ConvertFromDto<TypeVO>(contractNoteDto.ContractState);
                    break;
            }

            return vo;
        }
    }
}
