/*
 * Models a person with name parts, identifiers, birth data and a list of workplaces. SortName and
 * PrintName are rebuilt from the name parts on every read. Reading PrintName, or calling
 * getAutoUserName, writes empty strings back into null name properties. Workplace gives a
 * single-workplace view over Workplaces, and Clone either copies or blanks the personal fields.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.Institutions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    [RequestNameProperty("PrintName")]
    [EntityLocalizableKey("Person")]
    public class PersonVO : BEVO
    {
        private List<WorkplaceVO> workplaces;
        public PersonVO()
        {
            Id = Guid.NewGuid();
            this.Gender = ' ';
        }
        public PersonVO(Guid pId)
        {
            Id = pId;
            this.Gender = ' ';
        }
        [SynchronizationAttribute]
        public string TitleBefore { get; set; }
        [SynchronizationAttribute]
        public string FirstName { get; set; }
        [SynchronizationAttribute]
        public string MiddleName { get; set; }
        [SynchronizationAttribute]
        public string LastName { get; set; }
        [SynchronizationAttribute]
        public string TitleAfter { get; set; }
        [SynchronizationAttribute]
        public string SortName
        {
            get
            {
                return getAutoSortName();
            }
        }
        [SynchronizationAttribute]
        public string PrintName
        {
            get
            {
                return getAutoPrintName();
            }
        }
        [SynchronizationAttribute]
        public Guid TypeId { get; set; }
        [SynchronizationAttribute]
        public char Gender { get; set; }
        [SynchronizationAttribute]
        public string IdNo1 { get; set; }
        public string IdNo2 { get; set; }
        public string IdNo3 { get; set; }
        /// <summary>
        /// XmlSerializer skips this property, so serialized workplaces appear only through
        /// Workplaces.
        /// </summary>
        [XmlIgnore]
        public WorkplaceVO Workplace
        {
            get
            {
                // Returns the first workplace whose Primary equals 1; if there is none, the first
                // in the list; if the list is empty, null.
                if (Workplaces.Any(wpl => wpl.Primary == 1))
                {
                    return Workplaces.First(wpl => wpl.Primary == 1);
                }
                return Workplaces.FirstOrDefault();
            }
            set
            {
                // The setter appends rather than replaces and ignores null, so assigning two
                // workplaces leaves both in the list.
                if (value != null)
                {
                    Workplaces.Add(value);
                }
            }
        }
        [ChildSynchronizationAttribute]
        public List<WorkplaceVO> Workplaces
        {
            get
            {
                if (workplaces == null)
                {
                    workplaces = new List<WorkplaceVO>();
                }
                return workplaces;
            }
            set
            {
                workplaces = value;
            }
        }
        /// <summary>
        /// Example: LastName "Novak" and FirstName "Jan" give "Novak, Jan", and an empty FirstName
        /// gives "Novak". Trim removes only outer whitespace, so a null LastName with FirstName
        /// "Jan" gives ", Jan".
        /// </summary>
        public string getAutoSortName()
        {
            return (LastName + (string.IsNullOrEmpty(FirstName) ? string.Empty : ", ") + FirstName).Trim();
        }
        /// <summary>
        /// Sets null MiddleName, TitleBefore and TitleAfter to empty strings on this instance.
        /// Example: "Dr.", "Jan", empty middle name, "Novak", "PhD" gives "Dr. Jan Novak, PhD".
        /// FirstName and LastName are neither null-checked nor trimmed here.
        /// </summary>
        public string getAutoPrintName()
        {
            MiddleName = MiddleName ?? "";
            TitleBefore = TitleBefore ?? "";
            TitleAfter = TitleAfter ?? "";
            string lsName = FirstName + (MiddleName.Trim().Equals("") ? "" : " " + MiddleName) + " " + LastName;
            return TitleBefore.Trim() + (TitleBefore.Trim().Equals("") ? "" : " ") + lsName + (TitleAfter.Trim().Equals("") ? "" : ", ") + TitleAfter.Trim();
        }
        /// <summary>
        /// Replaces a null FirstName or LastName with an empty string on the instance, then joins
        /// the trimmed parts with one space. When both are empty, the result is a single space.
        /// </summary>
        public string getAutoUserName()
        {
            if (FirstName == null)
            {
                FirstName = string.Empty;
            }
            if (LastName == null)
            {
                LastName = string.Empty;
            }
            return FirstName.Trim() + " " + LastName.Trim();
        }
        public DateTime? BirthDate { get; set; }
        public string BirthNumber { get; set; }
        public string Ico { get; set; }
        public override AtVO Clone(bool pCloneId)
        {
            PersonVO pVO = new PersonVO();
            // With pCloneId true, the copy keeps Id, the validity dates and all personal fields.
            // With false, it gets a new Id, no validity dates, and empty strings or null for those
            // fields. Gender, TypeId and workplaces are copied in both cases.
            if (pCloneId)
            {
                pVO.ValidFrom = this.ValidFrom;
                pVO.ValidTo = this.ValidTo;
            }
            if (pCloneId)
            {
                pVO.Id = this.Id;
                pVO.TitleBefore = this.TitleBefore;
                pVO.FirstName = this.FirstName;
                pVO.MiddleName = this.MiddleName;
                pVO.LastName = this.LastName;
                pVO.TitleAfter = this.TitleAfter;
                pVO.IdNo1 = this.IdNo1;
                pVO.IdNo2 = this.IdNo2;
                pVO.IdNo3 = this.IdNo3;
                pVO.BirthDate = this.BirthDate;
                pVO.BirthNumber = this.BirthNumber;
                pVO.Ico = this.Ico;
            }
            else
            {
                pVO.Id = Guid.NewGuid();
                pVO.TitleBefore = string.Empty;
                pVO.FirstName = string.Empty;
                pVO.MiddleName = string.Empty;
                pVO.LastName = string.Empty;
                pVO.TitleAfter = string.Empty;
                pVO.IdNo1 = string.Empty;
                pVO.IdNo2 = string.Empty;
                pVO.IdNo3 = string.Empty;
                pVO.BirthDate = null;
                pVO.BirthNumber = string.Empty;
                pVO.Ico = string.Empty;
            }
            pVO.Gender = Gender;
            pVO.TypeId = TypeId;
            foreach (WorkplaceVO oWplVo in this.Workplaces)
            {
                // Each workplace is cloned with the copy's Id, which is the new Guid when pCloneId
                // is false, so this loop must run after Id is set above.
                pVO.Workplaces.Add(oWplVo.Clone(pCloneId, pVO.Id));
            }
            return pVO;
        }
    }
}
