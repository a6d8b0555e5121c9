/*
 * Generates random keys as uppercase hexadecimal strings, either once from the first command-line
 * argument or repeatedly from an interactive prompt when no arguments are given. Main sends each
 * request, which is a count of hex characters or one of the names aes, sha1 or 3des, to
 * GenerateNewKey. GenerateNewKey maps a name to its constant's count, fills half that many bytes
 * from the cryptographic random generator and formats each byte as two hex digits. In the one-shot
 * path any failure prints the error and makes Main return 1.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace PublicDomain
{
    public class RandomKey
    {
        /// <summary>
        /// Each constant is a count of hex characters, kept as a string so GenerateNewKey can pass
        /// it through the same Int32.Parse as a typed size; 64 characters give a 32-byte key.
        /// </summary>
        public const string KeyAES = "64";
        public const string KeySHA1 = "128";
        public const string Key3DES = "48";
        

        public static int Main(string[] args)
        {
            // Stays 0 unless the one-shot path throws.
            int result = 0;
            bool interact = false;

            try 
            {
                if (args == null || args.Length == 0)
                {
                    interact = true;
                    Console.WriteLine("randomkey interactive mode");
                    PrintUsage();
                }
                
                if (interact)
                {
                    Console.WriteLine();
                    // Only the quit words and end of input (ReadLine returns null) leave this
                    // loop, returning 0 directly.
                    while(true)
                    {
                        Console.Write("> ");
                        string input = Console.ReadLine();
                        if (input == null)
                        {
                            return 0;
                        }
                        if (!String.IsNullOrEmpty(input))
                        {
                            input = input.Trim().ToLower();
                            int n;
                            if (Int32.TryParse(input, out n))
                            {
                                // The raw string is passed on, since GenerateNewKey parses it
                                // again; a parsed value of zero prints an empty line. A size that
                                // fails is reported here, so the session goes on.
                                try
                                {
                                    Console.WriteLine(GenerateNewKey(input));
                                }
                                catch (Exception e)
                                {
                                    Console.Error.WriteLine("Error: " + e.Message + Environment.NewLine + e.StackTrace);
                                }
                            }
                            else
                            {
                                // Words other than these cases are ignored without a message, and
                                // the prompt repeats.
                                switch(input)
                                {
                                    case "help":
                                        PrintUsage();
                                        break;
                                    case "exit":
                                    case "x":
                                    case "quit":
                                    case "q":
                                        return 0;
                                    case "aes":
                                    case "sha1":
                                    case "3des":
                                        // Input was trimmed and lowercased above, so "AES" or "
                                        // 3DES " also match here.
                                        Console.WriteLine(GenerateNewKey(input));
                                        break;
                                }
                            }
                        }
                    }
                }

                // Reached only with at least one argument, since the interactive loop never falls
                // through; any further arguments are ignored.
                Console.WriteLine(GenerateNewKey(args[0]));
            } 
            catch (Exception e) 
            {
                result = 1;
                Console.Error.WriteLine("Error: " + e.Message + Environment.NewLine + e.StackTrace);
            }

            return result;
        }

        public static void PrintUsage()
        {
            Console.WriteLine("usage: type key size as desired number of hex characters");
            Console.WriteLine("       64 returns 32-byte key, 128 returns 64 byte key, etc");
            Console.WriteLine("       type SHA1 for 64 byte key, AES for 32 byte key, 3DES for 24 byte key");
            Console.WriteLine("       type help to see this usage message");
            Console.WriteLine("       type exit to quit");
        }

        public static string GenerateNewKey(string input)
        {
            // A null or empty input keeps this default of 128 hex characters, a 64-byte key.
            int n = 128;

            if (!String.IsNullOrEmpty(input))
            {
                input = input.Trim().ToLower();
                switch (input)
                {
                    case "aes":
                        input = KeyAES;
                        break;
                    case "sha1":
                        input = KeySHA1;
                        break;
                    case "3des":
                        input = Key3DES;
                        break;
                }

                // Any word other than the three names makes Parse throw a FormatException, which
                // propagates to the caller.
                n = Int32.Parse(input);
            }

            // Two hex digits come from each byte, so an odd count rounds down: 65 gives 32 bytes
            // and a 64-character key. Integer division makes -1 yield an empty key, while -2 or
            // less makes the allocation throw.
            byte[] buffer = new byte[n / 2];
            using RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();

            rng.GetBytes(buffer);

            StringBuilder result = new StringBuilder(n);

            for (int i = 0; i < buffer.Length; i++)
            {
                // X2 pads to two uppercase digits, so byte 0x0A appends "0A" and the result is
                // always twice the byte count in length.
                result.Append(String.Format("{0:X2}", buffer[i]));
            }

            return result.ToString();
        }
    }
}
