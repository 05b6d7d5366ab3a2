/*
 * Holds one connector session: the owning user, start and end times, status, direction and a free
 * string of data.
 */
using System;

namespace TelsaVio.Core.Values
{
	public class ConnectorSessionVO : BaseVO
	{
		private UserVO _owner;
		/// <summary>
		/// Both dates start at DateTime.MinValue rather than null, so an unset start or end reads
		/// as that minimum date.
		/// </summary>
		private DateTime _dateStart = DateTime.MinValue;
		private DateTime _dateEnd = DateTime.MinValue;
		private ConnectorSessionStatus _status;
		private ConnectorSessionDirection _direction;
		private String _data = "";

		public ConnectorSessionVO()
		{
		}

		public ConnectorSessionVO(Guid pId)
		{
			this.Id = pId;
		}

		public String Data
		{
			get { return this._data; }
			set { this._data = value; }
		}

		public UserVO Owner
		{
			get { return this._owner; }
			set { this._owner = value; }
		}

		public DateTime DateStart
		{
			get { return this._dateStart; }
			set { this._dateStart = value; }
		}

		public DateTime DateEnd
		{
			get { return this._dateEnd; }
			set { this._dateEnd = value; }
		}

		public ConnectorSessionStatus Status
		{
			get { return this._status; }
			set { this._status = value; }
		}

		public ConnectorSessionDirection Direction
		{
			get { return this._direction; }
			set { this._direction = value; }
		}

		/// <summary>
		/// Byte-backed enums; a new session's Direction and Status default to Unknown, the zero
		/// member.
		/// </summary>
		public enum ConnectorSessionDirection : byte
		{
			Unknown,
			Send,
			Receive
		}

		public enum ConnectorSessionStatus : byte
		{
			Unknown,
			New,
			Failed,
			Completed,
			/// <summary>
			/// InProgress comes last with value 4, so numeric order does not put it between New and
			/// Completed.
			/// </summary>
			InProgress
		}
	}
}
