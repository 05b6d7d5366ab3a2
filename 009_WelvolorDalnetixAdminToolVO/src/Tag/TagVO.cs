/*
 * Describes a tag with a name, a SeeAll flag and three child lists (person, institution and user
 * tags), each marked for child synchronization. The lists are created lazily, so their getters
 * never return null. Clone rebuilds the tag and copies each child by calling the child's own Clone
 * with the same pCloneId, so with false the tag and its children all get new Guids.
 */
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System.Collections.Generic;
using System;
namespace Welvolor.Dalnetix.AdminTool.VO.Tag
{
    [System.Serializable()]
    [SynchronizationIdAttribute("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Tag")]
    public class TagVO : BEVO
    {

        /// <summary>
        /// Backing fields for the three child lists; each stays null until its getter runs or a
        /// list is assigned.
        /// </summary>
        private List<UserTagVO> usertags = null;
        List<AddressTagVO> persontags = null;
        List<AddressTagVO> institutiontags = null;
        public TagVO()
        {
            Id = Guid.NewGuid();
        }
        //Name
        [Synchronization]
        public string Name { set; get; }


        public Boolean SeeAll { set; get; }

        [ChildSynchronizationAttribute]
        public List<AddressTagVO> PersonTags
        {
            get {
                if (persontags == null) {
                    persontags = new List<AddressTagVO>();
                }
                return persontags;
            }
            set { persontags = value; }
        }

        [ChildSynchronizationAttribute]
        public List<AddressTagVO> InstitutionTags
        {
            get
            {
                if (institutiontags == null)
                {
                    institutiontags = new List<AddressTagVO>();
                }
                return institutiontags;
            }
            set { institutiontags = value; }
        }
    	
        [ChildSynchronizationAttribute]
		public List<UserTagVO> UserTags
        {
            get { 
                if(usertags == null){
            	    usertags = new List<UserTagVO>();
  	            }
                return usertags;
            }
            set { usertags = value; }
        }

        public override TagVO Clone(Boolean pCloneId)
        {
            TagVO c = new TagVO();
            if (pCloneId)
            {
                c.Id = Id;
            }
            c.Name = Name;
            // The clone's person and user lists are replaced here, and its institution list is
            // created on the first InstitutionTags read below.
            c.persontags = new List<AddressTagVO>();
            c.UserTags = new List<UserTagVO>();
            // The clone's SeeAll is set to false, whatever value the source holds.
            c.SeeAll = false;
            if (PersonTags != null)
            {
                foreach (AddressTagVO a in PersonTags)
                {
                    // The copied children keep the source's TagId, so with pCloneId false they
                    // still name the original tag's Id.
                    c.PersonTags.Add(a.Clone(pCloneId));
                }
            }
            if (InstitutionTags != null)
            {
                foreach (AddressTagVO a in InstitutionTags)
                {
                    c.InstitutionTags.Add(a.Clone(pCloneId));
                }
            }
        	if(UserTags != null){
            	foreach(UserTagVO u in UserTags){
                	c.UserTags.Add((UserTagVO)u.Clone(pCloneId));
            	}
        	}
            return c;
        }
    }
}
