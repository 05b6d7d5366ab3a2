/*
 * Wraps a DocumentVO and passes its lookup, saving and deletion to the DocumentDO singleton, with
 * a static List for all documents.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects {
    public class DocumentBO : IBusinessObject {
        #region Public variables
		public DocumentVO Values { get; set; }

		public IValueObject ValuesVO {
			get { return Values; }
		}
		#endregion

		public DocumentBO() {
            Values = new DocumentVO();
		}

        /// <summary>
        /// A null document falls back to an empty DocumentVO, so Values is never null.
        /// </summary>
        public DocumentBO(DocumentVO pDoc) {
            Values = pDoc ?? new DocumentVO();
		}

        /// <summary>
        /// Only the id is supplied here; the other fields stay as DocumentVO(id) leaves them until
        /// Find fills them.
        /// </summary>
        public DocumentBO(Guid id) {
            Values = new DocumentVO(id);
        }

		public bool IsNew {
			get { return Values.IsNew; }
		}
		
		public bool IsLoaded {
			get { return Values.IsLoaded; }
		}

		/// <summary>
		/// New records and records that are already loaded skip the database; in any other case the
		/// result is whatever Find reports.
		/// </summary>
		public bool ensureLoaded() {
			if(Values.IsNew) {
				return false;
			}

			return (Values.IsLoaded || Find());
		}
 
        public bool Save(UserVO changeUser) {
            return DocumentDO.Instance.Save(Values, changeUser);
		}

        public bool Find() {
            return DocumentDO.Instance.Find(Values);
        }

        
        public bool Delete(UserVO changeUser)
        {
            return DocumentDO.Instance.Delete(Values, changeUser);
        }
        

        public static List<DocumentVO> List()
        {
            return DocumentDO.Instance.List();
		}
	}
}
