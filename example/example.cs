using System;
using ralterex;

// Encrypts the message given on the command line, without and with randomize, and decrypts it again.
string l_message = string.Join(" ", args);
encryption l_encryption = new encryption();

foreach (bool l_randomize in new bool[] { false, true })
{
	string l_cipher = l_encryption.encrypt(l_message, l_randomize);
	Console.WriteLine("cipher text (randomize " + l_randomize + "): " + l_cipher);
	Console.WriteLine("decrypted: " + l_encryption.decrypt(l_cipher));
}
