using selnebex;

namespace ralterex
{
	/// <summary>
	/// Encapsulation of message encryption.
	/// </summary>
	public class encryption
	{
		/// <summary>
		/// encrypt string
		/// </summary>
		public string encrypt(string value, bool randomize)
		{
			// Output holds four uppercase hex digits per input character, so decrypt must receive
			// it unchanged.
			return sw_utils.sw_simple_encode_2(value, randomize);
		}

		public string decrypt(string value)
		{
			return sw_utils.sw_simple_decode_2(value);
		}
	}
}
