using Xunit;

public class ConfigurationTests
{
    [Fact]
    public void ReadsVersionsAndKillSwitchFromTheServersJsonAndFromTheSavedCopy()
    {
        var configuration = new ApplicationConfiguration();
        configuration.SetValuesFromJsonString("{\"configuration\":{\"minimumversion\":\"1.5\",\"killswitch\":\"1\",\"customvalues\":{\"currentversion\":\"2.25\"}}}");
        Assert.Equal(1.5f, configuration.MinimumVersion);
        Assert.Equal(2.25f, configuration.CurrentVersion);
        Assert.True(configuration.KillSwitch);

        // What NetworkController saves after a fetch is what an offline start reads back.
        var saved = new ApplicationConfiguration(configuration.ToString());
        Assert.Equal(1.5f, saved.MinimumVersion);
        Assert.Equal(2.25f, saved.CurrentVersion);
        Assert.True(saved.KillSwitch);

        var live = new ApplicationConfiguration();
        live.SetValuesFromJsonString("{\"configuration\":{\"minimumversion\":\"1.0\",\"killswitch\":\"0\",\"customvalues\":{\"currentversion\":\"1.0\"}}}");
        Assert.False(live.KillSwitch);
    }
}
