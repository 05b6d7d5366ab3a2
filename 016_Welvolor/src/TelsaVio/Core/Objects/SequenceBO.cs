using System;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects
{
	public class SequenceBO : IBusinessObject
	{
		private IValueObject _vo;

		public SequenceBO()
		{
		}

		public SequenceBO(IValueObject pVO)
		{
			this._vo = pVO;
		}

		#region Properties

		#region IBusinessObject Members

		public IValueObject ValuesVO => this._vo;
	    #endregion

		#endregion



		/// <summary>
		/// Get current sequence number for a specific document
		/// </summary>
		/// <param name="pEntity">Document</param>
		/// <param name="DataOwnerUser">Data owner</param>
		/// <returns>The current sequence number</returns>
		public static int GetCurrentSequentialNumber(IValueObject pEntity, UserVO DataOwnerUser)
		{
			int result = 0;
			try
			{
				// Any failure, including a missing or non-numeric value, returns 0.
				result = Int32.Parse(FindSequentialNumber(pEntity, DataOwnerUser, DateTime.Now.Year).Values.Data);
			}
			catch (Exception) { }
			return result;
		}

		/// <summary>
		/// Gets the next sequence number for a specific document
		/// </summary>
		/// <param name="pEntity">Document</param>
		/// <param name="DataOwnerUser">Data owner</param>
		/// <param name="pChangeUser">Changing user</param>
		/// <returns>The incremented sequence number</returns>
		public static int GetNextSequentialNumber(IValueObject pEntity, UserVO DataOwnerUser, UserVO pChangeUser)
		{
			return GetNextSequentialNumber(pEntity, DataOwnerUser, pChangeUser, DateTime.Now.Year);
		}

		/// <summary>
		/// Finds the sequence number for a specified document.
		/// </summary>
		/// <param name="pEntity">Document, e.g. transfer order</param>
		/// <param name="pOwner">Data owner, i.e. warehouse owner</param>
		/// <param name="year">Year</param>
		/// <returns>New ExtraDataBO object containing the key and sequence number</returns>
		protected static ExtraDataBO FindSequentialNumber(IValueObject pEntity, UserVO pOwner, int year)
		{
			if (pOwner == null || pEntity == null)
				throw new ArgumentNullException();

			// The key is the same for every entity and year, so all documents of one owner share a
			// single counter.
			var key = "WH_TRANS_ID";
			ExtraDataBO result = new ExtraDataBO();
			if (result.find(pOwner, key))
			{
				return result;
			}
			else
			{
				result.Values.Key = key;
				// A missing counter starts at "0" and is not saved here, so the first next number
				// is 1.
				result.Values.Data = (0).ToString();
			}
			return result;
		}

		/// <summary>
		/// Gets the next sequence number for a specified document
		/// </summary>
		/// <param name="pEntity">Document</param>
		/// <param name="pDataOwner">Data owner</param>
		/// <param name="pChangeUser">Changing user</param>
		/// <returns>The incremented sequence number</returns>
		public static int GetNextSequentialNumber(IValueObject pEntity, UserVO pDataOwner, UserVO pChangeUser, int year)
		{
			ExtraDataBO extraData = FindSequentialNumber(pEntity, pDataOwner, year);
			int result = 0;
			try
			{
				result = Int32.Parse(extraData.Values.Data);
			}
			catch (Exception) { return result; }
			// The counter is increased before saving. If the save throws, the exception is passed
			// on to the caller. A parse failure returns 0.
			extraData.Values.Data = (++result).ToString();
			extraData.save(pChangeUser, true);

			return result;
		}
	}
}
