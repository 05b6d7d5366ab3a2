/*
 * Pairs an EdPeriodDto with a paged list of EdEntryListModel rows, and extends SelectListItem with
 * an IsCarRelatedType flag for select options.
 */
using Dalnetix.AspNetCore;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Models.EDiary
{
    public class EdListModel
    {
        public EdPeriodDto Period { get; set; }
        public PagedList<EdEntryListModel> List { get; set; }
    }

    public class ExpTypeSelectListItemModel : SelectListItem
    {
        public Boolean IsCarRelatedType { get; set; }
    }
}
