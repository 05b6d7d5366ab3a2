/*
 * Holds one detail record of a connector session: a reference to its session, a key, a file name,
 * string data, a record count, a status and an untyped item list.
 */
using System;
using System.Collections;

namespace TelsaVio.Core.Values
{
	public class ConnectorSessionDetailVO : BaseVO
	{
		private ConnectorSessionVO _session;
		private String _key = "";
		private String _fileName = "";
		private String _data = "";
		/// <summary>
		/// RecordsCount is stored on its own and is not derived from Items.Count.
		/// </summary>
		private int _recCnt;
		private ConnectorSessionDetailStatus _status;
		/// <summary>
		/// Items starts as an empty ArrayList so callers can add at once, but the setter accepts
		/// any list, null included.
		/// </summary>
		private ArrayList _items = new ArrayList();

		public ConnectorSessionDetailVO()
		{
		}

		public ConnectorSessionDetailVO(Guid pId)
		{
			this.Id = pId;
		}

		public ConnectorSessionVO Session
		{
			get { return this._session; }
			set { this._session = value; }
		}

		public String Data
		{
			get { return this._data; }
			set { this._data = value; }
		}

		public String Key
		{
			get { return this._key; }
			set { this._key = value; }
		}

		public String FileName
		{
			get { return this._fileName; }
			set { this._fileName = value; }
		}

		public ConnectorSessionDetailStatus Status
		{
			get { return this._status; }
			set { this._status = value; }
		}

		public int RecordsCount
		{
			get { return this._recCnt; }
			set { this._recCnt = value; }
		}

		public ArrayList Items
		{
			get { return this._items; }
			set { this._items = value; }
		}

		/// <summary>
		/// Byte-backed; an unset Status defaults to Unknown, the zero member.
		/// </summary>
		public enum ConnectorSessionDetailStatus : byte
		{
			Unknown,
			New,
			Failed,
			Completed
		}
	}
}
