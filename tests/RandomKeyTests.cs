using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace PublicDomain.Tests
{
    // One class, since every test swaps the shared Console streams and classes run in parallel.
    public class RandomKeyTests
    {
        // Each test sets the streams anew, so the old ones are not put back.
        private static int Run(string[] args, string input, out string output, out string error)
        {
            StringWriter outWriter = new StringWriter();
            StringWriter errorWriter = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(outWriter);
            Console.SetError(errorWriter);
            // Main runs aside, so a prompt loop that never ends fails the test instead of hanging it.
            Task<int> main = Task.Run(() => RandomKey.Main(args));
            Assert.True(main.Wait(TimeSpan.FromSeconds(10)), "Main did not return");
            int result = main.Result;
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

            string second;
            Run(new[] { "64" }, "", out second, out error);
            Assert.NotEqual(output, second);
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
