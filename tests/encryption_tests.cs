/*
 * Checks that encryption round-trips a message with a non-ASCII letter and quotes. Without
 * randomize the output is repeatable text of uppercase hex pairs, with it each call differs, and
 * empty text stays empty; the sw_utils first encoding must also round-trip.
 */
using ralterex;
using selnebex;
using Xunit;

public class encryption_tests
{
	private const string C_MESSAGE = "Hello, w\u00f6rld! 'x' = 42";

	[Fact]
	public void encrypt_and_decrypt_round_trip()
	{
		encryption l_encryption = new encryption();

		string l_plain = l_encryption.encrypt(C_MESSAGE, false);
		Assert.Equal(l_plain, l_encryption.encrypt(C_MESSAGE, false));
		Assert.Matches("^([0-9A-F]{2})+$", l_plain);
		Assert.Equal(C_MESSAGE, l_encryption.decrypt(l_plain));

		string l_random = l_encryption.encrypt(C_MESSAGE, true);
		// Two randomized ciphers of one message must differ, yet each still decrypts to the same
		// message.
		Assert.NotEqual(l_random, l_encryption.encrypt(C_MESSAGE, true));
		Assert.Equal(C_MESSAGE, l_encryption.decrypt(l_random));

		Assert.Equal("", l_encryption.encrypt("", true));
		Assert.Equal("", l_encryption.decrypt(""));
	}

	[Fact]
	public void first_encoding_round_trip()
	{
		Assert.Equal(C_MESSAGE, sw_utils.sw_simple_decode_1(sw_utils.sw_simple_encode_1(C_MESSAGE, false)));
		Assert.Equal(C_MESSAGE, sw_utils.sw_simple_decode_1(sw_utils.sw_simple_encode_1(C_MESSAGE, true)));
	}
}
