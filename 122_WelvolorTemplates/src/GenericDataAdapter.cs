/*
 * Wraps a typed model as adapter data; Data reads back the model and accepts only values that are
 * a T.
 */
using System;
using System.Xml.XPath;
using Welvolor.Templates;
namespace Welvolor.Templates;

public class GenericDataAdapter<T> : IDataAdapter where T : class
{
	
	public T Model { get; set; }

	public object Data
	{
		get => Model;
		set
		{
			// A null value also fails this cast, so setting Data to null throws as well.
			T model = value as T;
			if (model == null)
				throw new ArgumentOutOfRangeException("Data", "Expected type " + typeof(T).Name);

			Model = model;
		}
	}

	#region DataAdapter Members

	public IXPathNavigable GetXmlData()
	{
		throw new NotImplementedException();
	}

	#endregion
}
