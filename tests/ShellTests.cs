using Xunit;

namespace Tests
{
    // The host's own commands: a command missing its argument prints the usage line.
    public class ShellTests : GameTest
    {
        [Fact]
        public void WaitOrClickWithoutArgumentPrintsTheUsage()
        {
            // "click " with only a trailing space counts as missing its argument too.
            Run("wait\nclick\nclick ");

            // Splitting on the usage text gives one piece more than it occurs, so 3 means one
            // usage line per command.
            Assert.Equal(3, Output.ToString().Split("commands: show").Length - 1);
            Assert.Contains("panelLogin", Show());
        }
    }
}
