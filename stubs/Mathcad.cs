// Stand-in for Mathcad's automation API (namespaces Mathcad, Mcd, Mathcad.Automation), which can't be had here:
// only what src/Wrappers.cs calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Mathcad
{
	public interface IValue
	{
		string Type { get; }
		string AsString { get; }
	}

	public interface INumericValue : IValue
	{
		double Real { get; set; }
		double Imag { get; set; }
		int Integer { get; set; }
	}

	public interface IMatrixValue : IValue
	{
		int Rows { get; }
		int Cols { get; }
		object GetElement(int row, int col);
		void SetElement(int row, int col, object obj);
	}

	public interface IStringValue : IValue
	{
		string Value { get; set; }
	}

	// The coclasses, as a COM type library's interop assembly declares them
	public interface NumericValue : INumericValue { }
	public interface MatrixValue : IMatrixValue { }
	public interface StringValue : IStringValue { }
}

namespace Mcd
{
	[Serializable]
	public class Type { }

	[Serializable]
	public class NumVal
	{
		public double Real, Imag;
	}

	[Serializable]
	public class MatVal
	{
		public Mathcad.IValue[,] Elements = new Mathcad.IValue[0, 0];
	}
}

namespace Mathcad.Automation
{
	public abstract class ValueFactory
	{
		public abstract object AutomationToWrapper(object inner);
		public abstract object WrapperToAutomation(object outer);
	}

	// What the three values share
	[Serializable]
	public abstract class Value<TCore> : IValue
	{
		protected Value(TCore core, Mcd.Type type, string name)
		{
			Core = core;
			MplType = type;
			Type = name;
		}

		public TCore Core { get; protected set; }
		public Mcd.Type MplType { get; private set; }
		public string Type { get; private set; }
		public abstract string AsString { get; }
	}

	[Serializable]
	public class NumericValue : Value<Mcd.NumVal>
	{
		public NumericValue() : this(new Mcd.NumVal(), new Mcd.Type()) { }

		public NumericValue(Mcd.NumVal core, Mcd.Type type) : base(core, type, "Numeric") { }

		public double Real
		{
			get { return Core.Real; }
			set { Core.Real = value; }
		}

		public double Imag
		{
			get { return Core.Imag; }
			set { Core.Imag = value; }
		}

		public int Integer
		{
			get { return (int)Core.Real; }
			set { Core.Real = value; }
		}

		public override string AsString
		{
			get
			{
				string text = Core.Real.ToString(CultureInfo.InvariantCulture);
				if (Core.Imag != 0)
					text += (Core.Imag < 0 ? "-" : "+") + Math.Abs(Core.Imag).ToString(CultureInfo.InvariantCulture) + "i";
				return text;
			}
		}
	}

	[Serializable]
	public class StringValue : Value<string>
	{
		public StringValue() : this("", new Mcd.Type()) { }

		public StringValue(string core, Mcd.Type type) : base(core, type, "String") { }

		public string Value
		{
			get { return Core; }
			set { Core = value; }
		}

		public override string AsString
		{
			get { return Core; }
		}
	}

	[Serializable]
	public class MatrixValue : Value<Mcd.MatVal>
	{
		public MatrixValue() : this(new Mcd.MatVal(), new Mcd.Type()) { }

		public MatrixValue(Mcd.MatVal core, Mcd.Type type) : base(core, type, "Matrix") { }

		public int Rows
		{
			get { return Core.Elements.GetLength(0); }
		}

		public int Cols
		{
			get { return Core.Elements.GetLength(1); }
		}

		public object GetElement(int row, int col)
		{
			return Core.Elements[row, col];
		}

		// Grows the matrix to hold the cell, new cells zeros; a plain number is stored as a numeric value
		public void SetElement(int row, int col, object obj)
		{
			if (row >= Rows || col >= Cols)
			{
				IValue[,] grown = new IValue[Math.Max(row + 1, Rows), Math.Max(col + 1, Cols)];
				for (int r = 0; r < grown.GetLength(0); r++)
					for (int c = 0; c < grown.GetLength(1); c++)
						grown[r, c] = r < Rows && c < Cols ? Core.Elements[r, c] : new NumericValue();
				Core.Elements = grown;
			}
			Core.Elements[row, col] = obj as IValue ?? new NumericValue(new Mcd.NumVal { Real = Convert.ToDouble(obj) }, new Mcd.Type());
		}

		public override string AsString
		{
			get
			{
				List<string> rows = new List<string>();
				for (int r = 0; r < Rows; r++)
				{
					List<string> cells = new List<string>();
					for (int c = 0; c < Cols; c++)
						cells.Add(Core.Elements[r, c].AsString);
					rows.Add(string.Join(", ", cells));
				}
				return "{" + string.Join("; ", rows) + "}";
			}
		}
	}
}
