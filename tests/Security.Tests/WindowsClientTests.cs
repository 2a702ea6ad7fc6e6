using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PridaDor.Constants;
using Xunit;

[Collection("StandIn")]
public class WindowsClientTests : IDisposable
{
    public void Dispose()
    {
        Demo.Clean();
    }

    [Fact]
    public void StartReachesFinishAndTheGettersAnswer()
    {
        var client = Demo.Start();

        Assert.Equal("TelvoRix", client.GetProductName());
        Assert.Equal("1.2", client.GetCurrentProductVersion());
        Assert.Equal(new DateTime(2026, 12, 1), client.GetProtectionDate().Date);
        Assert.Equal("MelreRix 4.6.0 demo", client.GetMelreRixVersion());
        Assert.True(client.IsTrialEnabled());
        Assert.False(client.IsSoftwareActivated());
        Assert.False(client.IsSoftwareRegistered());
        Assert.Equal(-1, client.GetTrialDaysLeftCount());
    }

    [Fact]
    public void ActivationWindowOpensOnItsOwnThreadAndReturnsWhenClosed()
    {
        var client = Demo.Start();

        var shown = Task.Run(() => client.ShowActivationWindow());
        Demo.Close(Demo.WaitForForm(PopupType.TrialActivationDirectly.ToString()));

        Assert.True(shown.Wait(TimeSpan.FromSeconds(30)));
        Assert.Equal(ClientActivationResponseCode.Ok, shown.Result.ResponseCode);
    }
}
