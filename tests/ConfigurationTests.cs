using System.Globalization;
using Xunit;

public class ConfigurationTests
{
    [Fact]
    public void ReadsVersionsAndKillSwitchFromTheServersJsonAndFromTheSavedCopy()
    {
        // On a machine whose numbers take a decimal comma and group with dots, the dotted versions read the same.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var configuration = new ApplicationConfiguration();
            configuration.SetValuesFromJsonString("{\"configuration\":{\"minimumversion\":\"1.5\",\"killswitch\":\"1\",\"customvalues\":{\"currentversion\":\"2.25\"}}}");
            Assert.Equal(1.5f, configuration.MinimumVersion);
            Assert.Equal(2.25f, configuration.CurrentVersion);
            Assert.True(configuration.KillSwitch);

            // What NetworkController saves after a fetch is what an offline start reads back, on any machine.
            var text = configuration.ToString();
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var saved = new ApplicationConfiguration(text);
            Assert.Equal(1.5f, saved.MinimumVersion);
            Assert.Equal(2.25f, saved.CurrentVersion);
            Assert.True(saved.KillSwitch);

            var live = new ApplicationConfiguration();
            live.SetValuesFromJsonString("{\"configuration\":{\"minimumversion\":\"1.0\",\"killswitch\":\"0\",\"customvalues\":{\"currentversion\":\"1.0\"}}}");
            Assert.False(live.KillSwitch);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
