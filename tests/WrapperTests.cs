/*
 * Tests for the value wrappers in Automation.Wrappers. Most tests build numeric, text or matrix
 * values, read them back through their properties and AsString, and compare the results with the
 * expected text. SaveAndRestore sends a value through BinaryFormatter in memory, so
 * ValuesAreSavedAndRestored checks that values keep their contents after a round trip. The factory
 * test checks that automation objects map to the matching wrapper types and unwrap to the same
 * instance.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Automation.Wrappers;
using Xunit;

public class WrapperTests
{
	static T SaveAndRestore<T>(T value)
	{
		BinaryFormatter formatter = new BinaryFormatter();
		MemoryStream stream = new MemoryStream();
		formatter.Serialize(stream, value);
		// The stream is rewound so Deserialize reads what Serialize just wrote; the cast to T
		// throws if an object of another type comes back.
		stream.Position = 0;
		return (T)formatter.Deserialize(stream);
	}

	[Fact]
	public void NumericValueKeepsItsParts()
	{
		NumericValue number = new NumericValue { Real = 2.5, Imag = -2 };
		Assert.Equal("Numeric", number.Type);
		Assert.Equal("2.5-2i", number.AsString);
		// An Integer of 2.5 reads back as 2. Setting Integer to 7 then makes Real 7, and with Imag
		// set to 0 the text loses its imaginary part.
		Assert.Equal(2, number.Integer);
		number.Integer = 7;
		number.Imag = 0;
		Assert.Equal(7.0, number.Real);
		Assert.Equal("7", number.AsString);
	}

	[Fact]
	public void StringValueKeepsItsText()
	{
		StringValue text = new StringValue { Value = "abc" };
		Assert.Equal("abc", text.Value);
		Assert.Equal("String", text.Type);
		Assert.Equal("abc", text.AsString);
	}

	[Fact]
	public void MatrixValueGrowsAndWrapsItsElements()
	{
		MatrixValue matrix = new MatrixValue();
		matrix.SetElement(0, 0, new StringValue { Value = "a" });
		matrix.SetElement(0, 1, new NumericValue { Real = 3 });
		// Writing cell (1, 2) into a 1-by-2 matrix grows it to 2 by 3. Cells that were never set,
		// such as (0, 2) and (1, 1), show as 0, and the plain 2.5 and 1 come back as wrapper
		// elements.
		matrix.SetElement(1, 2, 2.5);
		MatrixValue inner = new MatrixValue();
		inner.SetElement(0, 0, 1);
		matrix.SetElement(1, 0, inner);
		Assert.Equal(2, matrix.Rows);
		Assert.Equal(3, matrix.Cols);
		Assert.Equal("a", (matrix.GetElement(0, 0) as StringValue).Value);
		Assert.IsType<NumericValue>(matrix.GetElement(1, 2));
		Assert.IsType<MatrixValue>(matrix.GetElement(1, 0));
		Assert.Equal("Matrix", matrix.Type);
		Assert.Equal("{a, 3, 0; {1}, 0, 2.5}", matrix.AsString);
		// Row 2 lies beyond the matrix's two rows, so reading it throws rather than growing the
		// matrix.
		Assert.Throws<IndexOutOfRangeException>(() => matrix.GetElement(2, 0));
	}

	[Fact]
	public void ValuesAreSavedAndRestored()
	{
		Assert.Equal("1-2i", SaveAndRestore(new NumericValue { Real = 1, Imag = -2 }).AsString);
		Assert.Equal("abc", SaveAndRestore(new StringValue { Value = "abc" }).Value);
		MatrixValue matrix = new MatrixValue();
		matrix.SetElement(0, 1, new StringValue { Value = "a" });
		matrix.SetElement(1, 0, 4.5);
		Assert.Equal("{0, a; 4.5, 0}", SaveAndRestore(matrix).AsString);
	}

	[Fact]
	public void WrapperFactoryWrapsAndUnwraps()
	{
		object[] values = { new Mathcad.Automation.NumericValue(), new Mathcad.Automation.MatrixValue(), new Mathcad.Automation.StringValue() };
		Type[] wrappers = { typeof(NumericValue), typeof(MatrixValue), typeof(StringValue) };
		for (int i = 0; i < values.Length; i++)
		{
			object wrapper = WrapperFactory.Instance.AutomationToWrapper(values[i]);
			Assert.IsType(wrappers[i], wrapper);
			Assert.Same(values[i], WrapperFactory.Instance.WrapperToAutomation(wrapper));
		}
		// A double is not an automation value, so wrapping it throws InvalidCastException, while
		// unwrapping it returns null.
		Assert.Throws<InvalidCastException>(() => WrapperFactory.Instance.AutomationToWrapper(1.5));
		Assert.Null(WrapperFactory.Instance.WrapperToAutomation(1.5));
	}
}
