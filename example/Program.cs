// Example: does the part of Mathcad's script host, which can't run here, with the wrappers.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Automation.Wrappers;

class Program
{
	static int Main(string[] args)
	{
		// With no arguments, the program writes its usage to standard error and exits with code 1
		// without building a matrix.
		if (args.Length == 0)
		{
			Console.Error.WriteLine("usage: Example.exe value... (numbers or texts, one a row)");
			return 1;
		}
		MatrixValue matrix = new MatrixValue();
		for (int row = 0; row < args.Length; row++)
		{
			double number;
			// Parsing with the invariant culture reads "2.5" the same way everywhere. Argument i
			// goes into column 0 of row i: as a double if it parses, otherwise as a text wrapper.
			if (double.TryParse(args[row], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				matrix.SetElement(row, 0, number);
			else
				matrix.SetElement(row, 0, new StringValue { Value = args[row] });
		}
		for (int row = 0; row < matrix.Rows; row++)
		{
			// GetElement returns object; the as cast gives null for an element that is not a
			// Mathcad.IValue.
			Mathcad.IValue element = matrix.GetElement(row, 0) as Mathcad.IValue;
			Console.WriteLine("element {0}: {1} {2} {3}", row, element.GetType(), element.Type, element.AsString);
		}
		Print("matrix", matrix);
		BinaryFormatter formatter = new BinaryFormatter();
		MemoryStream stream = new MemoryStream();
		formatter.Serialize(stream, matrix);
		// The stream is rewound so Deserialize starts at the first byte written, and the printed
		// restored copy can be compared with the first printout.
		stream.Position = 0;
		Print("restored", formatter.Deserialize(stream) as MatrixValue);
		return 0;
	}

	static void Print(string name, MatrixValue matrix)
	{
		Console.WriteLine("{0}: {1} rows, {2} cols, {3}", name, matrix.Rows, matrix.Cols, matrix.AsString);
	}
}
