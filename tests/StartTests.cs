/*
 * Covers start-up: loading the menu scene from the command line, the "show" listing, the command
 * list given for unknown input, and row lookup in the box config table.
 */
using Google2u;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void MenuSceneIsBuiltAndShown_UnknownLineListsCommands()
        {
            Assert.Equal("scene menu loaded\n", Type("scene menu"));
            Type("wait 1");
            Assert.Contains("Main Camera", Type("show"));
            Assert.StartsWith("commands:", Type("foo"));
        }

        [Fact]
        public void ConfigTableAnswersRowsByIdAndByName()
        {
            var byId = GSBoxConfig.Instance.GetRow(GSBoxConfig.rowIds.Big);
            Assert.Same(byId, GSBoxConfig.Instance.GetRow("Big"));
            // The Big box opens in 43200 seconds, i.e. 12 hours.
            Assert.Equal(12 * 3600, byId._OpenTimeSeconds);
        }
    }
}
