/*
 * Settings that link brands to downloadable content entries, each with a sort order and
 * description.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.BrandPromoter.Service.Contract.Settings;

public class BrandDownloadableContentSettings
{
   public BrandDownloadableContentSettings()
   {
      // Items starts empty, so a new instance enumerates without a null check unless a caller
      // assigns null.
      Items = new List<BrandDownloadableContentSettingsItem>();
   }

   public IEnumerable<BrandDownloadableContentSettingsItem> Items { get; set; }
}

public class BrandDownloadableContentSettingsItem
{
   public Guid BrandId { get; set; }

   public Guid ContentId { get; set; }

   public int SortOrder { get; set; }

   public string Description { get; set; }
}
