using PridaDor.Services;
using Xunit;

[Collection("StandIn")]
public class SmokeTests
{
    [Fact]
    public void Subscribes()
    {
        var options = ProjectOptionsService.ReadFromSettings();
        var key = KeyFactory.ReadSymmetricKey(options.AesEncryptionKey);
        new ConnectionLinkStore(options.PlatformType, options.Version).SaveWithEncryption(key, KeyFactory.ReadString(options.RemoteServices));
        var result = new NewsSubscriber(options, null).SubscribeForNews("a@b.example", null);
        Assert.NotNull(result);
        Assert.Equal("a@b.example is subscribed.", result.Message);
    }
}
