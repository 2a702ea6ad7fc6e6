using System;
using System.Threading;
using System.Xml.Serialization;
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Bo.PluginsXml;
using PridaDor.Constants;
using PridaDor.Services;
using PridaDor.Services.Encryption;
using PridaDor.Services.Threads;
using Xunit;
using SymmetricKey = PridaDor.Bo.Core.SymmetricKey;

public class CoreTests
{
    /// <summary>
    /// Each set holds one binding code, so the BIOS value alone tells two test machines apart.
    /// </summary>
    private static PlatformBindings Bindings(PlatformType platformType, string bios)
    {
        return new PlatformBindings(1)
        {
            PlatformType = platformType,
            BindingCodes = new[] { new BindingCode { Name = BindingKey.WindowsComputer.Bios, Value = bios } }
        };
    }

    [Fact]
    public void OfflineTrialIsStoredForTheMachineThatActivated()
    {
        // The test gets its own version and so its own data folder. The finally removes it even
        // when an assertion fails.
        var options = Demo.OwnVersion();
        options.ProtectionScheme = ProtectionScheme.Offline;
        var bindings = Bindings(PlatformType.WindowsUser, "machine-1");
        try
        {
            var activation = new ActivationService(options, null).Activate(bindings);

            Assert.Equal(ClientActivationResponseCode.Ok, activation.ClientResponseCode);
            // The stored trial spans exactly the configured minutes from start to end.
            Assert.Equal(options.TrialPeriod.TrialMinutes, (activation.AllowedEndDate - activation.AllowedStartDate).TotalMinutes);
            Assert.True(activation.UseLaunchesLimit);
            Assert.Equal(options.TrialPeriod.LaunchesQuantity, activation.LaunchesMax);
            var store = new ActivationStore(options.PlatformType, options.Version);
            var key = KeyFactory.ReadSymmetricKey(options.AesEncryptionKey);
            Assert.True(store.LoadActivation(key, Bindings(PlatformType.WindowsUser, "machine-1"), out var loaded));
            Assert.Equal(activation.AllowedEndDate, loaded.AllowedEndDate);
            // Another BIOS value must not load the activation stored for machine-1, and the out
            // value is null.
            Assert.False(store.LoadActivation(key, Bindings(PlatformType.WindowsUser, "machine-2"), out loaded));
            Assert.Null(loaded);
        }
        finally
        {
            Demo.Clean(options);
        }
    }

    [Fact]
    public void StoreReadWithAnotherKeyGivesNothingAndDeletesTheFile()
    {
        var options = Demo.OwnVersion();
        try
        {
            var store = new ActivationStore(options.PlatformType, options.Version);
            // The file is saved with one random key and read with another, so decryption must
            // fail.
            store.SaveActivation(new RijndaelService().Key, new LocalActivation { Message = "stored" });

            Assert.False(store.LoadActivation(new RijndaelService().Key, Bindings(PlatformType.WindowsUser, "x"), out var loaded));
            Assert.Null(loaded);
            Assert.False(store.FileExists());
        }
        finally
        {
            Demo.Clean(options);
        }
    }

    [Fact]
    public void RequestEnvelopeDecodesOnTheServerSideAndTheAnswerOnTheClientSide()
    {
        var version = Guid.NewGuid();
        byte[] key = { 1, 2, 3 }, body = { 4, 5, 6, 7 };

        // The identified envelope also carries the version id. The plain envelope, used for
        // answers, does not.
        var request = MessageEnvelopeCodec.EncodeIdentifiedEnvelope(RequestType.Registration, key, body, version);
        Assert.True(MessageEnvelopeCodec.TryDecodeIdentifiedEnvelope(RequestType.Registration, request, out var readKey, out var readBody, out var readVersion));
        Assert.Equal(key, readKey);
        Assert.Equal(body, readBody);
        Assert.Equal(version, readVersion);

        var answer = MessageEnvelopeCodec.EncodeEnvelope(RequestType.Registration, key, body);
        Assert.True(MessageEnvelopeCodec.TryDecodeEnvelope(RequestType.Registration, answer, out readKey, out readBody));
        Assert.Equal(body, readBody);
    }

    [Fact]
    public void EnvelopeOfAnotherMessageTypeOrWithAChangedChecksumIsRefused()
    {
        var request = MessageEnvelopeCodec.EncodeIdentifiedEnvelope(RequestType.Registration, new byte[] { 1 }, new byte[] { 2 }, Guid.NewGuid());
        // The message type is part of the envelope, so decoding it as another type fails.
        Assert.False(MessageEnvelopeCodec.TryDecodeIdentifiedEnvelope(RequestType.Renewal, request, out _, out _, out _));
        var answer = MessageEnvelopeCodec.EncodeEnvelope(RequestType.Activation, new byte[] { 1 }, new byte[] { 2 });
        Assert.False(MessageEnvelopeCodec.TryDecodeEnvelope(RequestType.CheckUpdates, answer, out _, out _));

        var raw = Convert.FromBase64String(System.Text.Encoding.ASCII.GetString(answer));
        // Flipping one bit in the decoded bytes must make the checksum check fail.
        raw[10768] ^= 1;
        var changed = System.Text.Encoding.ASCII.GetBytes(Convert.ToBase64String(raw));
        Assert.False(MessageEnvelopeCodec.TryDecodeEnvelope(RequestType.Activation, changed, out _, out _));
    }

    [Fact]
    public void OrderCodesPassByPrefixAndChecksum()
    {
        Assert.True(OrderCodeValidation.VerifyCode("P121-99-SAMPLE-1"));
        Assert.True(OrderCodeValidation.VerifyCode("E104-22400-SAMPLE"));
        // These two codes differ only in the last character, and only one passes. So the trailing
        // group is checked against the rest.
        Assert.True(OrderCodeValidation.VerifyCode("D122-133001-AB-E9"));
        Assert.False(OrderCodeValidation.VerifyCode("D122-133001-AB-E8"));
        // An unknown prefix fails, and so does a code cut short after its second group.
        Assert.False(OrderCodeValidation.VerifyCode("X999-12345-SAMPLE"));
        Assert.False(OrderCodeValidation.VerifyCode("P121-99"));
    }

    [Fact]
    public void BindingsReadBackFromXmlEqualTheOnesWrittenButNotOthers()
    {
        var serializer = new XmlSerializer(typeof(PlatformBindings));
        var bindings = Bindings(PlatformType.WindowsDesktop, "bios-1");
        var readBack = (PlatformBindings)XmlFileSerializer.LoadFromBytes(XmlFileSerializer.SerializeToBytes(serializer, bindings), serializer);

        Assert.True(bindings.Equals(readBack));
        // Version is changed after reading back, yet the copy still matches. So equality must not
        // depend on Version.
        readBack.Version = 2;
        Assert.Contains(readBack, new System.Collections.Generic.HashSet<PlatformBindings> { bindings });
        Assert.False(bindings.Equals(Bindings(PlatformType.WindowsDesktop, "bios-2")));
        Assert.False(bindings.Equals(Bindings(PlatformType.WindowsUser, "bios-1")));
    }

    [Fact]
    public void BackgroundThreadRunsOneAtATimeAndItsSleepEndsOnCancel()
    {
        var thread = new BackgroundThread();
        var release = new ManualResetEvent(false);
        var uiCulture = Thread.CurrentThread.CurrentUICulture;
        // The UI culture is set before RunAsync and restored right after. The worker can only see
        // de-DE if the culture was taken when the run started.
        Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de-DE");
        System.Globalization.CultureInfo workerUiCulture = null;
        Assert.True(thread.RunAsync(() => { workerUiCulture = Thread.CurrentThread.CurrentUICulture; release.WaitOne(); }));
        Thread.CurrentThread.CurrentUICulture = uiCulture;
        // A second run is refused while the first is still blocked on release.
        Assert.False(thread.RunAsync(() => { }));
        release.Set();
        while (thread.IsBusy) Thread.Sleep(10);
        Assert.Equal("de-DE", workerUiCulture.Name);
        Assert.True(thread.RunAsync(() => { }));

        thread.CancelAsync();
        // After CancelAsync, Sleep returns false. With a null thread it also returns false.
        Assert.False(BackgroundThread.Sleep(thread, 1000, 10));
        Assert.False(BackgroundThread.Sleep(null, 10));
    }

    [Fact]
    public void UnbindCodesMapByNameAndTheOthersByPosition()
    {
        Assert.Equal(ClientDeregisterSoftwareResponseCode.LicenseNotFound, ResponseCodeMapper.MapUnbindResponseCode(UnbindHardwareResponseCode.LicenseNotFound));
        Assert.Equal(ClientDeregisterSoftwareResponseCode.HardwareNotFound, ResponseCodeMapper.MapUnbindResponseCode(UnbindHardwareResponseCode.HardwareNotFound));
        // This case checks the positional cast.
        Assert.Equal(ClientRegistrationResponseCode.ComputersLimitUnbindAllowed, ResponseCodeMapper.ConvertToClient(RegistrationResponseCode.ComputersLimitUnbindAllowed));
    }

    [Fact]
    public void LinksPairEveryServerWithTheServicesOfItsVersion()
    {
        var services = new RemoteServices
        {
            LicenseServices = new[] { new LicenseService { Version = 1, RelativeUrl = "/v1/" }, new LicenseService { Version = 2, RelativeUrl = "v2" } },
            LicenseServers = new[] { new LicenseServer { Version = 1, Host = "http://a/" }, new LicenseServer { Version = 2, Host = "http://b" } }
        };

        Assert.Equal(new[] { "http://a/v1/", "http://b/v2" }, KeyFactory.ReadLinks(services));
    }

    [Fact]
    public void UpdateFilterDropsFutureEntriesAndThoseBeforeTheCurrentVersion()
    {
        var options = Demo.Options();
        var updates = new LocalProductUpdates
        {
            ProductUpdateInfos = new[]
            {
                new ProductUpdateInfo { VersionInternal = "1.1.0.0", DatePublished = DateTime.UtcNow.AddDays(-30) },
                new ProductUpdateInfo { VersionInternal = "1.2.0.0", DatePublished = DateTime.UtcNow.AddDays(-20) },
                new ProductUpdateInfo { VersionInternal = "1.3.0.0", DatePublished = DateTime.UtcNow.AddDays(-1) },
                new ProductUpdateInfo { VersionInternal = "1.4.0.0", DatePublished = DateTime.UtcNow.AddDays(1) }
            }
        };

        var filtered = new ProductUpdateChecker(options, null).FilterUpdates(updates).ProductUpdateInfos;
        Assert.Equal(new[] { "1.2.0.0", "1.3.0.0" }, Array.ConvertAll(filtered, update => update.VersionInternal));

        options.PublicProductVersion.VersionInternal = "0.9.0.0";
        Assert.Equal(3, new ProductUpdateChecker(options, null).FilterUpdates(updates).ProductUpdateInfos.Length);
    }

    [Fact]
    public void OfflineCodesThatDoNotMatchTheCodePatternsAreRefused()
    {
        var key = new RijndaelService().Key;
        Assert.False(OfflineLicenseCodeGenerator.TryParseOfflineCode("ABCD-not-a-code", key, out var record));
        Assert.Null(record);
        // An empty code must give false and a null renewal instead of throwing.
        Assert.False(RenewalCodeReader.TryParse(string.Empty, key, out var renewal));
        Assert.Null(renewal);
    }
}
