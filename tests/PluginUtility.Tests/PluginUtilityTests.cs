/*
 * Checks that PluginUtility.Plugin returns the standalone implementation, whose country code and
 * device id are fixed strings.
 */
using Xunit;

public class PluginUtilityTests
{
    [Fact]
    public void Plugin_OnStandalone_AnswersFromStandaloneClass()
    {
        PluginUtilityInterface plugin = PluginUtility.Plugin();

        Assert.IsType<PluginUtilityStandalone>(plugin);
        Assert.Equal("JP", plugin.CountryCode());
        Assert.Equal("fromEditor", plugin.DeviceId());
    }
}
