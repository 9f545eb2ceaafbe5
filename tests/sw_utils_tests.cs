/*
 * Checks the static sw_utils helpers against fixed expected values: connection strings, hex text
 * of strings and streams, SQL quote doubling, numeric and date checks, trailing backslashes and
 * key code ranges.
 */
using selnebex;
using Xunit;

public class sw_utils_tests
{
	[Fact]
	public void connection_strings_carry_their_values()
	{
		Assert.Equal("packet size=4096;user id=usr;data source=srv;persist security info=True;initial catalog=db;password=pwd",
			sw_utils.build_connection_string("usr", "pwd", "srv", "db"));
		Assert.Equal("packet size=4096;Integrated Security=SSPI;data source=srv;persist security info=True;initial catalog=db",
			sw_utils.build_connection_string_wa("srv", "db"));

		// Parsing the built string back shows a password holding a semicolon and a double quote is
		// quoted so it reads back unchanged.
		System.Data.Common.DbConnectionStringBuilder l_parsed = new System.Data.Common.DbConnectionStringBuilder();
		l_parsed.ConnectionString = sw_utils.build_connection_string("usr", "my;pass\"word", "srv", "db");
		Assert.Equal("my;pass\"word", l_parsed["password"]);
	}

	[Fact]
	public void hex_text_of_strings_and_streams()
	{
		Assert.Equal("41FF0A", sw_utils.StringToBinaryString("A\u00ff\n"));
		Assert.Equal("A\u00ff\n", sw_utils.BinaryStringToString("41FF0A"));
		Assert.Equal("41FF0A", sw_utils.StreamToBinaryString(sw_utils.BinaryStringToStream("41FF0A")));
		Assert.Equal(419, sw_utils.HexStrToInt("1A3"));
	}

	[Fact]
	public void hex_text_of_odd_length_takes_the_last_digit_alone()
	{
		// An odd trailing hex digit is read alone, so F becomes character 0x0F, and writing it out
		// again pads it to 0F.
		Assert.Equal("A\u000f", sw_utils.BinaryStringToString("41F"));
		Assert.Equal("410F", sw_utils.StreamToBinaryString(sw_utils.BinaryStringToStream("41F")));
	}

	[Fact]
	public void quotes_are_doubled_for_sql()
	{
		Assert.Equal("O''Brien''s", sw_utils.fix_string_for_sql("O'Brien's"));
	}

	[Fact]
	public void typed_values_are_checked()
	{
		Assert.True(sw_utils.IsInteger("42"));
		Assert.False(sw_utils.IsInteger("4.5"));
		Assert.False(sw_utils.IsInteger(""));
		Assert.True(sw_utils.IsNumeric("4.5"));
		Assert.False(sw_utils.IsNumeric("4x"));
		// The expectations are month-first: 31 cannot be a month, so the day-first string fails.
		Assert.True(sw_utils.IsDate("12/31/2020"));
		Assert.False(sw_utils.IsDate("31/12/2020"));
		Assert.False(sw_utils.IsDate(""));
	}

	[Fact]
	public void path_gets_or_loses_its_trailing_backslash()
	{
		// A backslash is added only when missing and removed only when present.
		Assert.Equal("c:\\data\\", sw_utils.FormatPath("c:\\data", true));
		Assert.Equal("c:\\data\\", sw_utils.FormatPath("c:\\data\\", true));
		Assert.Equal("c:\\data", sw_utils.FormatPath("c:\\data\\", false));
		Assert.Equal("c:\\data", sw_utils.FormatPath("c:\\data", false));
	}

	[Fact]
	public void printable_keys_lie_inside_their_ranges()
	{
		// The first list holds the ends of each accepted range and the second the values just
		// outside, e.g. 108 falls between 96–107 and 109–111.
		foreach (int l_key in new int[] { 32, 48, 57, 65, 90, 96, 107, 109, 111, 186, 192, 219, 222 })
			Assert.True(sw_utils.IsPrintableKey(l_key), l_key.ToString());
		foreach (int l_key in new int[] { 31, 33, 47, 58, 64, 91, 95, 108, 112, 185, 193, 218, 223 })
			Assert.False(sw_utils.IsPrintableKey(l_key), l_key.ToString());
	}
}
