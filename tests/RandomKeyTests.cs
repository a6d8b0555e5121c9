using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace PublicDomain.Tests
{
    // One class, since every test swaps the shared Console streams and classes run in parallel.
    public class RandomKeyTests
    {
        private static int Run(string[] args, string input, out string output, out string error)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            TextWriter oldError = Console.Error;
            StringWriter outWriter = new StringWriter();
            StringWriter errorWriter = new StringWriter();
            int result;

            try
            {
                Console.SetIn(new StringReader(input));
                Console.SetOut(outWriter);
                Console.SetError(errorWriter);
                result = RandomKey.Main(args);
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
                Console.SetError(oldError);
            }

            output = outWriter.ToString();
            error = errorWriter.ToString();
            return result;
        }

        [Fact]
        public void CommandLinePrintsKeyOfGivenSize()
        {
            string output, error;
            Assert.Equal(0, Run(new[] { "64" }, "", out output, out error));
            Assert.Matches("^[0-9A-F]{64}$", output.TrimEnd());
        }

        [Theory]
        [InlineData("AES", 64)]
        [InlineData("sha1", 128)]
        [InlineData("3des", 48)]
        [InlineData("7", 6)]
        public void NamesGiveTheirSizesAndOddSizesRoundDown(string size, int length)
        {
            string output, error;
            Assert.Equal(0, Run(new[] { size }, "", out output, out error));
            Assert.Matches("^[0-9A-F]{" + length + "}$", output.TrimEnd());
        }

        [Fact]
        public void TwoKeysOfOneSizeDiffer()
        {
            string first, second, error;
            Run(new[] { "64" }, "", out first, out error);
            Run(new[] { "64" }, "", out second, out error);
            Assert.NotEqual(first, second);
        }

        [Fact]
        public void CommandLineReportsTextThatIsNoSize()
        {
            string output, error;
            Assert.Equal(1, Run(new[] { "foo" }, "", out output, out error));
            Assert.StartsWith("Error: ", error);
        }

        [Fact]
        public void InteractiveModePrintsKeysUntilQuitOrEndOfInput()
        {
            string output, error;
            Assert.Equal(0, Run(new string[0], "64\nhelp\nbogus\n\n3des\nq\n", out output, out error));
            Assert.StartsWith("randomkey interactive mode", output);
            Assert.Equal(2, Regex.Matches(output, "usage:").Count);
            Assert.Matches("> [0-9A-F]{64}\r?\n", output);
            // The ignored word and the empty line print nothing but their prompts.
            Assert.Matches("> > > [0-9A-F]{48}\r?\n", output);

            Assert.Equal(0, Run(new string[0], "64\n", out output, out error));
            Assert.Matches("> [0-9A-F]{64}\r?\n", output);
        }
    }
}
