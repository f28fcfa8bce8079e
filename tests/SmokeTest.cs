using Xunit;
public class SmokeTest
{
    [Fact]
    public void Runs()
    {
        var (code, output) = HostRun.Run("show\n");
        Assert.Equal(0, code);
        Assert.Contains("selected", output);
    }
}
