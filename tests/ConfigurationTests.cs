using Xunit;

public class ConfigurationTests
{
    [Fact]
    public void ReadsVersionsAndKillSwitchFromTheServersJson()
    {
        var configuration = new ApplicationConfiguration();
        configuration.SetValuesFromJsonString("{\"configuration\":{\"minimumversion\":\"1.5\",\"killswitch\":\"1\",\"customvalues\":{\"currentversion\":\"2.25\"}}}");
        Assert.Equal(1.5f, configuration.MinimumVersion);
        Assert.Equal(2.25f, configuration.CurrentVersion);
        Assert.True(configuration.KillSwitch);

        var live = new ApplicationConfiguration();
        live.SetValuesFromJsonString("{\"configuration\":{\"minimumversion\":\"1.0\",\"killswitch\":\"0\",\"customvalues\":{\"currentversion\":\"1.0\"}}}");
        Assert.False(live.KillSwitch);
    }
}
