/*
 * Wraps Mathcad.Automation matrix, numeric and string values as COM-visible types that derive from
 * the Mathcad value classes. Each wrapper holds one inner automation object and forwards its
 * properties to it. For serialization, a wrapper stores the inner object's Core and MplType under
 * "_core" and "_type", and the serialization constructor rebuilds the inner object from those two
 * entries. WrapperFactory converts between the layers: it wraps an automation object by its
 * runtime type, or unwraps a wrapper back to its inner object. MatrixValue routes its element
 * reads and writes through the factory.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Mathcad.Automation;
using Mathcad;

namespace Automation.Wrappers
{
	// This wrapper allows Mathcad VB scripts to run under C#.NET
	/// <summary>
	/// Interface to the Mathcad MatrixValue class.
	/// </summary>
	[ComVisible(true), Guid("E36C1CA0-FC17-4B4C-97D9-317E6403311E"),
	ProgId("Mathcad.MatrixValue"),
	ComDefaultInterface(typeof(IMatrixValue))]
	[Serializable]
	public class MatrixValue : Mathcad.MatrixValue, IMatrixValue, IValue, ISerializable
	{
		/// <summary>
		/// Every member forwards to this object; the constructors set it, and
		/// WrapperFactory.WrapperToAutomation reads it directly to unwrap.
		/// </summary>
		internal Mathcad.Automation.MatrixValue _innerObject;

		public MatrixValue() : base()
		{
			_innerObject = new Mathcad.Automation.MatrixValue();
		}

		internal MatrixValue(Mathcad.Automation.MatrixValue inner) : base()
		{
			_innerObject = inner;
		}

		/// <summary>
		/// Reads back the two entries written by GetObjectData, so the "_core" and "_type" names
		/// and their types must stay in step with that method.
		/// </summary>
		internal MatrixValue(SerializationInfo info, StreamingContext context) : base()
		{
			Mcd.MatVal core = info.GetValue("_core", typeof(Mcd.MatVal)) as Mcd.MatVal;
			Mcd.Type type = info.GetValue("_type", typeof(Mcd.Type)) as Mcd.Type;
			_innerObject = new Mathcad.Automation.MatrixValue(core, type);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("_core", _innerObject.Core);
			info.AddValue("_type", _innerObject.MplType);
		}

		#region IValue Members

		public string Type
		{
			get { return _innerObject.Type; }
		}

		public string AsString
		{
			get { return _innerObject.AsString; }
		}

		#endregion

		#region IMatrixValue Members

		public int Rows
		{
			get { return _innerObject.Rows; }
		}

		public int Cols
		{
			get { return _innerObject.Cols; }
		}

		public object GetElement(int row, int col)
		{
			// The raw element is wrapped according to its type. An element that is not a numeric,
			// matrix or string automation value makes AutomationToWrapper throw
			// InvalidCastException.
			return WrapperFactory.Instance.AutomationToWrapper(_innerObject.GetElement(row, col));
		}

		public void SetElement(int row, int col, object obj)
		{
			object inner = WrapperFactory.Instance.WrapperToAutomation(obj);
			// WrapperToAutomation returns null for anything that is not one of the three wrappers.
			// In that case "?? obj" stores the caller's object unchanged, while a wrapper is
			// stored as its inner object.
			_innerObject.SetElement(row, col, inner ?? obj);
		}
		#endregion
	}

	[ComVisible(true), Guid("142355A1-6480-4F39-9198-9DCDC7B7F102"),
	ProgId("Mathcad.NumericValue"),
	ComDefaultInterface(typeof(INumericValue))]
	[Serializable]
	public class NumericValue : Mathcad.NumericValue, INumericValue, IValue, ISerializable
	{
		internal Mathcad.Automation.NumericValue _innerObject;

		public NumericValue() : base()
		{
			_innerObject = new Mathcad.Automation.NumericValue();
		}

		internal NumericValue(Mathcad.Automation.NumericValue inner) : base()
		{
			_innerObject = inner;
		}

		internal NumericValue(SerializationInfo info, StreamingContext context) : base()
		{
			Mcd.NumVal core = info.GetValue("_core", typeof(Mcd.NumVal)) as Mcd.NumVal;
			Mcd.Type type = info.GetValue("_type", typeof(Mcd.Type)) as Mcd.Type;
			_innerObject = new Mathcad.Automation.NumericValue(core, type);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("_core", _innerObject.Core);
			info.AddValue("_type", _innerObject.MplType);
		}

		#region IValue Members

		public string Type
		{
			get { return _innerObject.Type; }
		}

		public string AsString
		{
			get { return _innerObject.AsString; }
		}

		#endregion

		#region INumericValue Members

		public double Real
		{
			get { return _innerObject.Real; }
			set { _innerObject.Real = value; }
		}

		public double Imag
		{
			get { return _innerObject.Imag; }
			set { _innerObject.Imag = value; }
		}

		public int Integer
		{
			get { return _innerObject.Integer; }
			set { _innerObject.Integer = value; }
		}

		#endregion
	}
	
	[ComVisible(true), Guid("4D2EE1E0-AB3A-4b3b-B76D-64F6E2D43402"),
	ProgId("Mathcad.StringValue"),
	ComDefaultInterface(typeof(IStringValue))]
	[Serializable]
	public class StringValue : Mathcad.StringValue, IStringValue, IValue, ISerializable
	{
		internal Mathcad.Automation.StringValue _innerObject;

		public StringValue() : base()
		{
			_innerObject = new Mathcad.Automation.StringValue();
		}

		internal StringValue(Mathcad.Automation.StringValue inner) : base()
		{
			_innerObject = inner;
		}

		internal StringValue(SerializationInfo info, StreamingContext context) : base()
		{
			// Unlike the numeric and matrix wrappers, the core here is read as a plain string
			// rather than an Mcd type.
			string core = info.GetValue("_core", typeof(string)) as string;
			Mcd.Type type = info.GetValue("_type", typeof(Mcd.Type)) as Mcd.Type;
			_innerObject = new Mathcad.Automation.StringValue(core, type);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("_core", _innerObject.Core);
			info.AddValue("_type", _innerObject.MplType);
		}

		#region IValue Members

		public string Type
		{
			get { return _innerObject.Type; }
		}

		public string AsString
		{
			get { return _innerObject.AsString; }
		}

		#endregion

		#region IStringValue Members

		public string Value
		{
			get { return _innerObject.Value; }
			set { _innerObject.Value = value; }
		}

		#endregion
	}

	[ComVisible(false)]
	public class WrapperFactory : ValueFactory
	{
		/// <summary>
		/// Each access creates a new factory. The "new" modifier hides ValueFactory.Instance, so
		/// code that calls Instance through this type gets the wrapper conversions below.
		/// </summary>
		public static new WrapperFactory Instance
		{
			get { return new WrapperFactory(); }
		}

		/// <summary>
		/// The checks run in the order numeric, matrix, string. A null argument or any other type
		/// reaches the throw.
		/// </summary>
		public override object AutomationToWrapper(object inner)
		{
			if (inner is Mathcad.Automation.NumericValue)
				return new NumericValue(inner as Mathcad.Automation.NumericValue);
			if (inner is Mathcad.Automation.MatrixValue)
				return new MatrixValue(inner as Mathcad.Automation.MatrixValue);
			if (inner is Mathcad.Automation.StringValue)
				return new StringValue(inner as Mathcad.Automation.StringValue);
			throw new InvalidCastException();
		}

		/// <summary>
		/// Inverse of AutomationToWrapper, except that unrecognised input, null included, returns
		/// null instead of throwing. Callers such as SetElement rely on this to pass other values
		/// through.
		/// </summary>
		public override object WrapperToAutomation(object outer)
		{
			NumericValue nval = outer as NumericValue;
			if (nval != null) return nval._innerObject;
			MatrixValue mval = outer as MatrixValue;
			if (mval != null) return mval._innerObject;
			StringValue sval = outer as StringValue;
			if (sval != null) return sval._innerObject;
			return null;
		}
	}
}
