/*
 * Links a user to a tag for an optional validity window. ValidFrom and ValidTo are nullable, and
 * the underscore properties present them as plain DateTime with the open ends filled in. Id lives
 * in the BEVO base and defaults to a new Guid.
 */
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;
namespace Welvolor.Dalnetix.AdminTool.VO.Tag
{
    [System.Serializable()]
    [SynchronizationIdAttribute("Id")]
    public class UserTagVO : BEVO
    {
        public UserTagVO()
        {
            base.Id = Guid.NewGuid();
        }

        //Id 
        public Guid TagId { set; get;}

        //Id
        public Guid UserId { set; get;}

        public DateTime? ValidFrom  { set; get; }

        public DateTime ValidFrom_ { 
            set { ValidFrom = value; }
            // A null start reads as DateTime.MinValue, so the window is open backwards. Writing
            // through ValidFrom_ always stores a value, so it cannot set null.
            get 
            { 
                if (ValidFrom == null) 
                { 
                    return DateTime.MinValue; 
                } else 
                { 
                    return (DateTime)ValidFrom; 
                } 
            }
        }

        public DateTime? ValidTo { set; get; }

        public DateTime ValidTo_ { 
            set { ValidTo = value; }
            // A null end reads as DateTime.MaxValue, so with ValidTo null every date compares as
            // earlier than ValidTo_.
            get 
            { 
                if (ValidTo == null) 
                { 
                    return DateTime.MaxValue; 
                } else 
                { 
                    return (DateTime)ValidTo; 
                } 
            }
        }
        //Name
        public String TagName { set; get; }

        public override AtVO Clone(bool pCloneId)
        {
            UserTagVO c = new UserTagVO();
            if (pCloneId)
            {
                c.Id = Id;
            }
            c.TagId = TagId;
            c.UserId = UserId;
            c.ValidFrom = ValidFrom;
            c.ValidTo = ValidTo;
            c.TagName = TagName;
            return c;
        }
    }
}
