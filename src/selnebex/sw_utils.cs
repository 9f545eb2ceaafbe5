/*
 * Provides static helpers for connection strings, hex text conversion, two reversible keyed
 * character-scrambling schemes, input checks, and path and key-code tests. Encoding turns a value
 * into a string of filler and character pairs, XORs it with the key repeated to the data length
 * (scheme 2 also chains bytes with XOR), and emits two uppercase hex digits per unit. Decoding
 * runs the same steps backwards through BinaryStringToString or BinaryStringToStream and
 * HexStrToInt. sw_simple_decode_1 undoes sw_simple_encode_1 and sw_simple_decode_2 undoes
 * sw_simple_encode_2; the two formats differ. The key field is the only state, so calls may come
 * in any order.
 */
using System;
using System.IO;              
using System.Globalization;

namespace selnebex
{  
	public class sw_utils 	{ 

		/// <summary>
		/// Shared key for both schemes: every encode and decode repeats it and cuts it to the data
		/// length, and with randomize false it also supplies the fillers, so changing it leaves
		/// earlier output undecodable.
		/// </summary>
		private static string C_SW_ENCRYPT_1 = "{ENCRYPTION-KEY-PLACEHOLDER}";

		/// <summary>
		/// DbConnectionStringBuilder formats the key=value pairs and quotes values that need it;
		/// the password is included and persist security info is set to true.
		/// </summary>
		public static string build_connection_string(string a_username, string a_password, string a_server, string a_database)
		{
			string result;

			System.Data.Common.DbConnectionStringBuilder l_builder = new System.Data.Common.DbConnectionStringBuilder();
			l_builder["packet size"] = 4096;
			l_builder["user id"] = a_username;
			l_builder["data source"] = a_server;
			l_builder["persist security info"] = true;
			l_builder["initial catalog"] = a_database;
			l_builder["password"] = a_password;
			result = l_builder.ConnectionString;

			return result;
		}

		public static string build_connection_string_wa(string a_server, string a_database)
		{
			string result;

			// Server and database text are inserted verbatim with no quoting; SSPI integrated
			// security means no user id or password is sent.
			result = "packet size=4096;Integrated Security=SSPI;data source=" + a_server + ";persist security info=True;initial catalog=" + a_database;

			return result;
		}

		/// <summary>
		/// Each character becomes "0" plus its hex code, cut to two digits when longer: 'A' (65)
		/// gives "041" then "41", 10 gives "0A", 0x1234 gives "01234" then "12", so only codes up
		/// to 0xFF round-trip; empty input returns "".
		/// </summary>
		public static string StringToBinaryString(string AString)
		{
			string result = "";
			string l_result_element;
			int i;
			char x;

			for (i = 1; i <= AString.Length; i++)
			{
				x = AString[i - 1];
				l_result_element = "0" + ((int)x).ToString("X");
				if (l_result_element.Length > 2)
					l_result_element = l_result_element.Substring(1, 2);
				result += l_result_element;
			}

			return result;
		}

		/// <summary>
		/// Rewinds to 0 and reads Length single bytes, each as two uppercase hex digits (5 gives
		/// "05", 255 gives "FF"); the stream is left at its end.
		/// </summary>
		public static string StreamToBinaryString(System.IO.Stream AStream)
		{
			string result = "";
			string l_result_element;
			int i;
			System.Byte[] x = new System.Byte[4];

			AStream.Position = 0;

			for (i = 1; i <= AStream.Length; i++)
			{
				AStream.Read(x, 0, 1);
				l_result_element = "0" + x[0].ToString("X");
				if (l_result_element.Length > 2)
					l_result_element = l_result_element.Substring(1, 2);
				result += l_result_element;
			}

			return result;
		}

		/// <summary>
		/// Takes two hex digits at a time through HexStrToInt and appends that character code; an
		/// odd trailing digit is decoded alone, so "414" gives 'A' then code 4.
		/// </summary>
		public static string BinaryStringToString(string AString)
		{
			string l_result = "";
			string l_hex_digits;
			int         l_code;

			while (AString.Length > 0) 
			{
				if (AString.Length > 1) 
				{
					l_hex_digits = AString.Substring(0,2);
					if (AString.Length > 2 ) 
					{
						AString = AString.Substring(2,AString.Length-2);
					}
					else 
					{
						AString =  "";
					}
				}
				else 
				{
					l_hex_digits = AString.Substring(0,1);
					AString = "";
				}

				l_code = HexStrToInt(l_hex_digits);
				l_result += (char)l_code;

			} /* while */

			return l_result;
		}

		/// <summary>
		/// Same pairwise parsing, but each value is written as one byte; the returned stream sits
		/// at its end, so callers rewind before reading, as sw_simple_decode_2 does.
		/// </summary>
		public static System.IO.Stream BinaryStringToStream(string AString)
		{
			System.IO.MemoryStream l_result = new MemoryStream();
			string l_hex_digits;
			int l_code;
			System.Byte[] l_byte = new System.Byte[4];

			while (AString.Length > 0) 
			{
				if (AString.Length > 1) 
				{
					l_hex_digits = AString.Substring(0,2);
					if (AString.Length > 2 ) 
					{
						AString = AString.Substring(2,AString.Length-2);
					}
					else 
					{
						AString =  "";
					}
				}
				else 
				{
					l_hex_digits = AString.Substring(0,1);
					AString = "";
				}

				l_code = HexStrToInt(l_hex_digits);
				l_byte[0] = (byte) l_code;
				l_result.Write (l_byte, 0, 1);

			} /* while */

			return l_result;
		}


		/// <summary>
		/// Parses hex to characters, XORs them with the repeated key to recover the inner hex text,
		/// parses that again, then keeps characters at even 1-based positions to drop the fillers;
		/// empty input returns "".
		/// </summary>
		public static string sw_simple_decode_1(string AString)
		{
			string result = "";

			string l_encode_string = C_SW_ENCRYPT_1;
			string l_value = BinaryStringToString(AString), l_repeated_encode_string = "";

			while (l_value.Length > l_repeated_encode_string.Length)
			{
				l_repeated_encode_string += l_encode_string;
			}

			l_repeated_encode_string = l_repeated_encode_string.Substring(0, l_value.Length);

			result = "";
			for (int i = 1; i <= l_value.Length; i++)
			{
				int x2 = l_value[i -1] ^ l_repeated_encode_string[i -1];

				result += (char)x2;
			}

			l_value = BinaryStringToString(result);


			l_repeated_encode_string = "";
			for (int i = 1; i <= l_value.Length; i++)
			{
				if (i % 2 == 0)
					l_repeated_encode_string += l_value[i -1];
			}

			return l_repeated_encode_string;			
		}

		/// <summary>
		/// Builds filler and character pairs ("ab" becomes f0 a f1 b), hex-encodes them into 4
		/// digits per input character, XORs each digit with the repeated key, then hex-encodes
		/// again, giving 8 hex digits per input character.
		/// </summary>
		public static string sw_simple_encode_1(string value, bool randomize)
		{
			string result = "";

			string l_encode_string = C_SW_ENCRYPT_1;
			string l_value = "", l_repeated_encode_string = "";
			System.Random rnd = new Random();
			char random_character;
			int l_temp_int;


			for (int i = 0; i < value.Length; i++)
			{
				if (randomize == true)
				{
					// Next(1, 255) excludes its upper bound, so fillers are codes 33 to 286; codes
					// above 255 lose digits in StringToBinaryString (0x100 gives "10").
					l_temp_int = rnd.Next(1, 255);
					l_temp_int = l_temp_int+32;
					random_character = (char)l_temp_int;
				}
				else
				{
					// Without randomize the filler for position i is key[i % key length], so equal
					// inputs give equal outputs.
					l_temp_int = i % l_encode_string.Length;
					random_character = l_encode_string[l_temp_int];
				}
				l_value = l_value + random_character + value[i];
			}

			l_value = StringToBinaryString(l_value);

			while (l_value.Length > l_repeated_encode_string.Length)
			{
				l_repeated_encode_string += l_encode_string;
			}

			l_repeated_encode_string = l_repeated_encode_string.Substring(0, l_value.Length);

			result = "";
			for (int i = 0; i < l_value.Length; i++)
			{
				l_temp_int = Convert.ToInt32(l_value[i]) ^ Convert.ToInt32(l_repeated_encode_string[i]);

				result += (char)l_temp_int;
			}

			result = StringToBinaryString(result);
			
			return result;
		}

		/// <summary>
		/// Interleaves fillers like sw_simple_encode_1, writes each character as one byte, chains
		/// the bytes with XOR, XORs them with the repeated key and hex-encodes, giving 4 hex digits
		/// per input character; an empty value yields "".
		/// </summary>
		public static string sw_simple_encode_2(string value, bool randomize)
		{
			string charstring;
			System.IO.MemoryStream valuestream = new MemoryStream();
			System.IO.MemoryStream resultstream = new MemoryStream();
			System.IO.MemoryStream result2stream = new MemoryStream();

			string l_encode_string = C_SW_ENCRYPT_1;
			System.Byte[] l_byte = new System.Byte[4];
			string l_value = "", l_repeated_encode_string = "";
			System.Random rnd = new Random();
			char random_character;
			int l_temp_int;

			for (int i = 0; i < value.Length; i++)
			{
				if (randomize == true)
				{
					l_temp_int = rnd.Next(1, 255);
					l_temp_int = l_temp_int+32;
					random_character = (char)l_temp_int;
				}
				else
				{
					l_temp_int = i % l_encode_string.Length;
					random_character = l_encode_string[l_temp_int];
				}
				l_value = l_value + random_character + value[i];
			}

			// write l_value to stream
			for (int i = 0; i < l_value.Length; i++)
			{
				l_temp_int = Convert.ToInt32(l_value[i]);
				// The byte cast keeps the low 8 bits, so a filler of 286 is stored as 30 and
				// characters above 0xFF come back from decoding as their low byte.
				l_byte[0] = (byte) l_temp_int;
				valuestream.Write (l_byte, 0, 1);
			}

			// read valuestream in
			valuestream.Position = 0;
			// The first byte passes through unchanged; each later output is input XOR previous
			// output, so 41 42 43 becomes 41 03 40.
			valuestream.Read(l_byte, 0, 1); 
			resultstream.Write(l_byte, 0, 1);
			if (valuestream.Length > 1)
			{
				valuestream.Position = 1;
				random_character = (char)l_byte[0];
				while (valuestream.Position < valuestream.Length) 
				{
					valuestream.Read(l_byte, 0, 1); 
					l_byte[0] = (byte)(Convert.ToInt32(random_character) ^ Convert.ToInt32(l_byte[0]));
					random_character = (char)l_byte[0]; 
					resultstream.Write(l_byte, 0, 1);
				}
			}


			while (l_value.Length > l_repeated_encode_string.Length)
			{
				l_repeated_encode_string += l_encode_string;
			}

			l_repeated_encode_string = l_repeated_encode_string.Substring(0, l_value.Length);

			resultstream.Position = 0;

			// This loop runs l_value.Length times, so with empty input nothing is written and the
			// result is empty; each chained byte is XORed with the key character at the same index
			// and cast back to a byte.
			for (int i = 0; i < l_repeated_encode_string.Length; i++)
			{
				resultstream.Read(l_byte, 0, 1);
				l_temp_int = Convert.ToInt32(l_byte[0]) ^ Convert.ToInt32(l_repeated_encode_string[i]);

				l_byte[0] = (byte) l_temp_int;
				result2stream.Write (l_byte, 0, 1);
			}

			// StreamToBinaryString rewinds result2stream itself, so no reset is needed here.
			charstring = sw_utils.StreamToBinaryString(result2stream);

			return charstring;
		}

		/// <summary>
		/// Reverses sw_simple_encode_2 step by step: hex to bytes, XOR with the repeated key, undo
		/// the chaining, then keep even positions.
		/// </summary>
		public static string sw_simple_decode_2(string AString)
		{
			System.IO.Stream encodedstream = BinaryStringToStream(AString);
			System.IO.MemoryStream resultstream = new MemoryStream();
			System.IO.MemoryStream result2stream = new MemoryStream();

			string l_encode_string = C_SW_ENCRYPT_1;
			char l_char, l_char2;
			System.Byte[] l_byte = new System.Byte[4];

			string l_repeated_encode_string = "";
			while (encodedstream.Length > l_repeated_encode_string.Length)
			{
				l_repeated_encode_string += l_encode_string;
			}

			l_repeated_encode_string = l_repeated_encode_string.Substring(0, (int)encodedstream.Length);


			// write encodedstream to resultstream
			encodedstream.Position = 0;

			for (int i = 0; i < l_repeated_encode_string.Length; i++)
			{
				encodedstream.Read(l_byte, 0, 1); 

				l_byte[0] = (byte)(l_byte[0] ^ l_repeated_encode_string[i]);

				resultstream.Write(l_byte, 0, 1);
			}

			// read resultstream in
			resultstream.Position = 0;
			resultstream.Read(l_byte, 0, 1); 
			l_char = (char)l_byte[0];
			result2stream.Write(l_byte, 0, 1);
			if (resultstream.Length > 1)
			{
				// Each output is the current input byte XOR the previous input byte, which is
				// saved in l_char2 before overwriting: 41 03 40 gives back 41 42 43.
				while (resultstream.Position < resultstream.Length) 
				{
					resultstream.Read(l_byte, 0, 1); 
					l_char2 = (char)l_byte[0];
					l_byte[0] = (byte)(l_byte[0] ^ l_char);
					result2stream.Write(l_byte, 0, 1);
					l_char = l_char2;
				}
			}

			AString = "";
			result2stream.Position = 0;

			// i counts bytes from 1; even positions hold the original characters and odd ones the
			// fillers, so f a f b gives "ab".
			for (int i = 1; result2stream.Position< result2stream.Length; i++) 
			{
				result2stream.Read(l_byte, 0, 1); 
				if (i % 2 == 0)
					AString += (char)l_byte[0];
			}

			return AString;			
		}

		/// <summary>
		/// Adds digit times 16^(characters left - 1) from the left: "1F" gives 1*16 + 15 = 31. Only
		/// "1" to "9" and uppercase "A" to "F" add anything, so "ff" gives 0; empty gives 0.
		/// </summary>
		public static int HexStrToInt(string AString)
		{
			int l_result = 0;
			int x, l_scale;
			string l_hex_digits;

			while (AString.Length > 0) // there are char in the HEX are still not translated
			{
				x = AString.Length;
				l_scale = x-1;// Need the scale to multiple fist char by 16^scale and so on
				l_hex_digits = AString.Substring(0,1);

				// With 9 or more characters the first scale is 16^8, which is too big for an int,
				// and Convert.ToInt32 throws OverflowException.
				l_scale = Convert.ToInt32(Math.Pow(16,l_scale));
				if (l_hex_digits == "1") l_result += l_scale;
				if (l_hex_digits == "2") l_result += 2*l_scale;
				if (l_hex_digits == "3") l_result += 3*l_scale;
				if (l_hex_digits == "4") l_result += 4*l_scale;
				if (l_hex_digits == "5") l_result += 5*l_scale;
				if (l_hex_digits == "6") l_result += 6*l_scale;
				if (l_hex_digits == "7") l_result += 7*l_scale;
				if (l_hex_digits == "8") l_result += 8*l_scale;
				if (l_hex_digits == "9") l_result += 9*l_scale;
				if (l_hex_digits == "A") l_result += 10*l_scale;
				if (l_hex_digits == "B") l_result += 11*l_scale;
				if (l_hex_digits == "C") l_result += 12*l_scale;
				if (l_hex_digits == "D") l_result += 13*l_scale;
				if (l_hex_digits == "E") l_result += 14*l_scale;
				if (l_hex_digits == "F") l_result += 15*l_scale;

				AString = AString.Substring(1, AString.Length-1);
			}

			return l_result;
		}


		/// <summary>
		/// Doubles each single quote so the text can sit inside a quoted SQL literal (it's becomes
		/// it''s); a null argument throws NullReferenceException.
		/// </summary>
		public static string fix_string_for_sql(string a_sql)
		{
			string result;
			result = a_sql.Replace("'", "''");
			return result;
		}

		/// <summary>
		/// Convert.ToInt32 parses with the current culture; "3.5" or "99999999999" throw and return
		/// false, while a null string converts to 0 and returns true.
		/// </summary>
		public static bool IsInteger(string theValue)
		{
			try
			{
				Convert.ToInt32(theValue);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Parses with the current culture's number rules; parse failures return false and null
		/// returns true.
		/// </summary>
		public static bool IsNumeric(string theValue)
		{
			try
			{
				Convert.ToDouble(theValue);
				return true;
			}
			catch
			{
				return false;
			}
		}

		// this function operats under en-US. if this causes issues,
		// need to overhaul to check month/day/year
		public static bool IsDate(string theValue)
		{
			try
			{
				// en-US is used whatever the machine culture, so numeric forms are month first and
				// a value with 13 in the month slot fails; null converts to DateTime.MinValue and
				// returns true.
				CultureInfo ci = new CultureInfo("en-US");

				Convert.ToDateTime(theValue, ci);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Adds or removes one trailing backslash as a_include_backslash asks: "dir" with true
		/// gives "dir\", "dir\" with false gives "dir"; an empty path throws in Substring(Length -
		/// 1).
		/// </summary>
		public static string FormatPath(string a_path, bool a_include_backslash)
		{
			string result = a_path;
			string l_last_char = a_path.Substring(a_path.Length - 1);


			if (l_last_char == "\\") 
			{
				if (a_include_backslash == false)
				{
					result = result.Substring(0, result.Length - 1);
				}
			}
			else
			{
				if (a_include_backslash == true)
				{
					result += "\\";
				}
			}

			return result;
		}

		/// <summary>
		/// Returns true only for the listed ranges; codes in the gaps, such as 58 to 64, 108 and
		/// 193, return false.
		/// </summary>
		public static bool IsPrintableKey(int value)
		{
			/*
				32		space
				65-90	letters
				48-57	numbers
				96-107	keypad
				109-111	keypad
				186-192 symbol
				219-222 symbols
			*/

			if (value == 32 || 
				(value >= 65 && value <= 90) ||
				(value >= 48 && value <= 57) ||
				(value >= 96 && value <= 107) ||
				(value >= 109 && value <= 111) ||
				(value >= 186 && value <= 192) ||
				(value >= 219 && value <= 222))
			{
				return true;
			}
			else
			{
				return false;
			}
		}


	}
}
