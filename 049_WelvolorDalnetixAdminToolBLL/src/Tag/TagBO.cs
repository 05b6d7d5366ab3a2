/*
 * Serves tag data to the admin tool by reading tags, address-tag links and user-tag links from
 * TelsaVio.Core.Objects.TagBO and copying each into the admin tool's own VO types. The three list
 * methods do not depend on each other, and each builds a fresh list on every call. Each wraps any
 * failure in a BusinessException that keeps the original message and inner exception. Callers get
 * the shared instance through Instance.
 */
using Welvolor.Dalnetix.AdminTool.VO.Tag;
using Serilog;
using System;
using System.Collections.Generic;
using dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StateMachine;

namespace Welvolor.Dalnetix.AdminTool.BLL.Tag
{
    public class TagBO : BaseBO
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<TagBO>();


        /// <summary>
        /// Created on the first read of Instance and returned by every later read.
        /// </summary>
        private static TagBO instance;
        public static TagBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TagBO();
                }

                return instance;
            }
        }

        /// <summary>
        /// Protected, so outside code obtains the object through Instance rather than with new.
        /// </summary>
        protected TagBO()
        {
        }

        // DE: Ruft alle tatsächlichen Tags ab	LV: Izgūst visus pašreizējos tagus
        public List<VO.Tag.TagVO> ListTags()
        {
            try
            {
                List<VO.Tag.TagVO> tags = new List<VO.Tag.TagVO>();

                // Only Id, Name and SeeAll are copied from each core tag; any other core fields
                // are not carried into the admin VO.
                foreach (TelsaVio.Core.Values.TagVO tag in TelsaVio.Core.Objects.TagBO.ListTags())
                {
                    Welvolor.Dalnetix.AdminTool.VO.Tag.TagVO tagVO = new VO.Tag.TagVO()
                    {
                        Id = tag.Id,
                        Name = tag.Name,
                        SeeAll = tag.SeeAll
                    };

                    tags.Add(tagVO);

                }

                return tags;
            }
            catch (Exception ex)
            {
                // Rethrowing as BusinessException means callers catch one exception type, while
                // the inner exception still holds the original error and stack.
                throw new BusinessException(ex.Message, ex);
            }

        }

        // DE: Ruft alle Adresstags ab	LV: Izgūst visus adrešu tagus
        public List<VO.Tag.AddressTagVO> ListAddressTags()
        {
            try
            {
                List<VO.Tag.AddressTagVO> tags = new List<VO.Tag.AddressTagVO>();

                foreach (TelsaVio.Core.Values.AddressTagVO tag in TelsaVio.Core.Objects.TagBO.ListAddressTags())
                {
                    // The core property is spelled TagID and maps to TagId here; each link keeps
                    // only its own Id, the tag id and the address id.
                    Welvolor.Dalnetix.AdminTool.VO.Tag.AddressTagVO tagVO = new VO.Tag.AddressTagVO()
                    {
                        Id = tag.Id,
                        TagId = tag.TagID,
                        AddressId = tag.AddressId
                    };

                    tags.Add(tagVO);

                }

                return tags;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }

        }

        // DE: Ruft alle Benutzer-Tags ab	LV: Izgūst visus lietotāja tagus
        public List<VO.Tag.UserTagVO> ListUserTags()
        {
            try
            {
                List<VO.Tag.UserTagVO> tags = new List<VO.Tag.UserTagVO>();

                foreach (TelsaVio.Core.Values.UserTagVO tag in TelsaVio.Core.Objects.TagBO.ListUserTags())
                {
                    // ValidFrom and ValidTo are copied unchanged, whereas TaskBO drops MinValue
                    // and MaxValue dates.
                    Welvolor.Dalnetix.AdminTool.VO.Tag.UserTagVO tagVO = new VO.Tag.UserTagVO()
                    {
                        Id = tag.Id,
                        TagId = tag.TagId,
                        UserId = tag.UserId,
                        ValidFrom = tag.ValidFrom,
                        ValidTo = tag.ValidTo
                    };

                    tags.Add(tagVO);

                }

                return tags;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }

        }

    }
}
