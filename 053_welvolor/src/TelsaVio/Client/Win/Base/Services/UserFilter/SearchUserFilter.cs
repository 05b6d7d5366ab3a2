/*
 * Holds a saved search filter with five sections (base person/institution search, profile, target,
 * visit and message search) and converts it to and from XML. The static factory creates an empty
 * filter and fills it through the inherited ReadXml. ReadChildXml and WriteChildXml are the
 * overrides the base class uses for this filter's own child elements. They read and write the same
 * five element names, so those names must stay in step. On read, the base search becomes a person
 * search or an institution search depending on whether a FirstName element is present. Its list
 * entries are then matched against the static lists by id, and the profile's dynamic field items
 * are loaded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;

using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values.SearchObjects;

using System.Security.Cryptography;
using welvolor.dalnetix.Core.Values.TransferOrders;
using Welvolor.StateMachine;
using welvolor.dalnetix.Core.Values.StateMachine;
using System.Xml.Serialization;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.SearchObjects;
using TelsaVio.Core.Values.SearchObjects;

namespace TelsaVio.Client.Win.Base.Services.UserFilter
{
	public class SearchUserFilter: BaseUserFilter
	{
		public SearchUserFilter()
		{ }

		/// <summary>
		/// Builds the filter from serialized XML text; the inherited ReadXml decides how the text
		/// is parsed before the child sections are read.
		/// </summary>
		public static SearchUserFilter CreateSearchUserFilter(string xmlData)
		{
			SearchUserFilter userFilter = new SearchUserFilter();
			userFilter.ReadXml(xmlData);
			return userFilter;
		}

		/// <summary>
		/// Has no initializer, so it stays null until ReadChildXml assigns either a person search
		/// or an institution search.
		/// </summary>
		public BaseUserSearchVO BaseUserSearch { get; set; }

		/// <summary>
		/// The remaining sections start as empty instances, so a filter built with the public
		/// constructor already has non-null sections to edit.
		/// </summary>
		private VisitSearchVO _visitVO = new VisitSearchVO();
		public VisitSearchVO VisitSearch
		{
			get { return _visitVO; }
			set { _visitVO = value; }
		}

		private TargetSearchVO _targetVO = new TargetSearchVO();
		public TargetSearchVO TargetSearch
		{
			get { return _targetVO; }
			set { _targetVO = value; }
		}

		private ProfileSearchVO _profilesVO = new ProfileSearchVO();
		public ProfileSearchVO ProfileSearch
		{
			get { return _profilesVO; }
			set { _profilesVO = value; }
		}

		private MessageSearchVO _messageVO = new MessageSearchVO();
		public MessageSearchVO MessageSearch
		{
			get { return _messageVO; }
			set { _messageVO = value; }
		}

		/// <summary>
		/// This key identifies the search filter kind; the transfer order filter returns a
		/// different one.
		/// </summary>
		public override string getKey()
		{
			return "USER_FILTER_SEARCH";
		}

		protected override void ReadChildXml(XElement root)
		{
			XElement baseSearchElement = root.Element("BaseUserSearch");
			// A FirstName child element is what marks the saved base search as a person search;
			// without it, the same element is deserialized as an institution search.
			if (baseSearchElement.Element("FirstName") != null)
			{
				welvolor.dalnetix.Client.Win.Base.Services.PersonSearchWinClientVO personSearch = welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.Deserialize<welvolor.dalnetix.Client.Win.Base.Services.PersonSearchWinClientVO>(baseSearchElement);

				// Specializations and person types are passed with the static lists to
				// ReplaceListObjectsById, so they are matched by id against the entries that list
				// holds.
				welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.ReplaceListObjectsById<SpecializationVO>(personSearch.Specializations, StaticLists.SpecializationSL.Instance.List.Cast<SpecializationVO>().ToList());
				welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.ReplaceListObjectsById<PersonTypeVO>(personSearch.PersonTypes, StaticLists.PersonTypeSL.Instance.List);
				this.BaseUserSearch = personSearch;
			}
			else
			{
				InstitutionSearchVO insitutionSearch = welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.Deserialize<InstitutionSearchVO>(baseSearchElement);
				welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.ReplaceListObjectsById(insitutionSearch.InstitutionTypes, StaticLists.InstitutionTypeSL.Instance.List);
				this.BaseUserSearch = insitutionSearch;
			}
			// Districts exist on both kinds of base search, so they are matched against the geo
			// unit districts after either branch.
			welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.ReplaceListObjectsById(this.BaseUserSearch.Districts, StaticLists.GeoUnitSL.Instance.Districts);

			// These element names must match the ones WriteChildXml uses, or a saved filter will
			// not round-trip.
			this.ProfileSearch = welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.Deserialize<ProfileSearchVO>(root.Element("ProfileSearch"));
			this.TargetSearch = welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.Deserialize<TargetSearchVO>(root.Element("TargetSearch"));
			this.VisitSearch = welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.Deserialize<VisitSearchVO>(root.Element("VisitSearch"));
			this.MessageSearch = welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.Deserialize<MessageSearchVO>(root.Element("MessageSearch"));

			// The business object built in each loop is discarded; only the ensureLoaded call on
			// the wrapped item has an effect. Both the plain items and the items inside value
			// relations are covered.
			if (this.ProfileSearch != null)
			{
				if (this.ProfileSearch.DynFldItemVOs != null)
				{
					foreach (DynFldItemVO item in this.ProfileSearch.DynFldItemVOs)
					{
						DynFldItemBO fldSet = new DynFldItemBO(item);
						fldSet.ensureLoaded();
					}
				}

				if (this.ProfileSearch.ItemValueRelationVOs != null)
				{
					foreach (DynFldItemVO.ItemValueRelation fldSetValue in this.ProfileSearch.ItemValueRelationVOs)
					{
						DynFldItemBO fldSet = new DynFldItemBO(fldSetValue.DynFldItem);
						fldSet.ensureLoaded();
					}
				}
			}
		}

		/// <summary>
		/// Writes the sections in the same order and under the same names that ReadChildXml looks
		/// up.
		/// </summary>
		protected override void WriteChildXml(XmlWriter writer)
		{
			welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.Serialize(writer, "BaseUserSearch", this.BaseUserSearch);
			welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.Serialize(writer, "ProfileSearch", this.ProfileSearch);
			welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.Serialize(writer, "TargetSearch", this.TargetSearch);
			welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.Serialize(writer, "VisitSearch", this.VisitSearch);
			welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.Serialize(writer, "MessageSearch", this.MessageSearch);
		}
	}
}
