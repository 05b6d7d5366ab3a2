using System;
using System.Collections.Generic;
using System.Linq;

namespace TelsaVio.Core.Values
{
    using System.Runtime.Serialization;

    using welvolor.Common.Utils;

    /// <summary>
    /// Value object for institutions with profiles.
    /// </summary>
    [Serializable]
    [DataContract]
    public class InstitutionWithProfilesVO : InstitutionVO
    {

        /// <summary>
        /// Initializes a new instance of the InstitutionWithProfilesVO class.
        /// </summary>
        public InstitutionWithProfilesVO()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the InstitutionWithProfilesVO class with a unique identifier of the object.
        /// </summary>
        /// <param name="pId">
        /// Unique object identifier.
        /// </param>
        public InstitutionWithProfilesVO(Guid pId)
            : base(pId)
        {
        }

        public List<Tuple<String, String>> Profiles { get; set; }
        /// <summary>
        /// The profile accessors return null when Profiles is null or too short; e.g. with two
        /// entries, Profile3Name is null.
        /// </summary>
        public String Profile1Name { get { return Profiles == null || Profiles.Count <= 0 ? null : Profiles[0].Item1; } }
        public String Profile1Value { get { return Profiles == null || Profiles.Count <= 0 ? null : Profiles[0].Item2; } }
        public String Profile2Name { get { return Profiles == null || Profiles.Count <= 1 ? null : Profiles[1].Item1; } }
        public String Profile2Value { get { return Profiles == null || Profiles.Count <= 1 ? null : Profiles[1].Item2; } }
        public String Profile3Name { get { return Profiles == null || Profiles.Count <= 2 ? null : Profiles[2].Item1; } }
        public String Profile3Value { get { return Profiles == null || Profiles.Count <= 2 ? null : Profiles[2].Item2; } }

    }
}
