/*
 * Runs each online licensing job of the client against the StandIn fixture's server and checks
 * three things: that the server's refusal code and message reach the caller, that local results
 * such as the update cache and refreshed links are kept, and that refusals leave nothing activated
 * or registered. Most tests start the demo client with Demo.Start. The two that seed their own
 * stored data use Demo.OwnVersion and clean up in a finally block. Each instance gets a fresh
 * temporary folder for certificate files, and Dispose deletes that folder and calls Demo.Clean.
 */
using System;
using System.IO;
using System.Text;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Constants;
using PridaDor.Services.Local;
using Xunit;

/// <summary>
/// The jobs that reach the licensing server, run against the stand-in, which refuses every
/// licence request.
/// </summary>
[Collection("StandIn")]
public class OnlineJobTests : IDisposable
{
    private readonly StandIn _standIn;
    /// <summary>
    /// Unique per instance, so request and response certificate files from different tests never
    /// collide; it is created in the constructor and deleted recursively in Dispose.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

    public OnlineJobTests(StandIn standIn)
    {
        _standIn = standIn;
        Directory.CreateDirectory(_folder);
    }

    public void Dispose()
    {
        Directory.Delete(_folder, true);
        Demo.Clean();
    }

    /// <summary>
    /// Builds a one-code WindowsUser binding set that differs only by its bios value, so "a" and
    /// "b" describe two distinct machines.
    /// </summary>
    private static PlatformBindings Machine(string bios)
    {
        return new PlatformBindings(1)
        {
            PlatformType = PridaDor.Bo.PlatformType.WindowsUser,
            BindingCodes = new[] { new BindingCode { Name = BindingKey.WindowsUser.Bios, Value = bios } }
        };
    }

    private static string NewAddress()
    {
        // A random local part on every call keeps each address new to the server, so a first
        // subscribe is never answered as already subscribed.
        return Guid.NewGuid().ToString("N") + "@example.com";
    }

    [Fact]
    public void OnlineActivationBringsBackTheRefusalAndCachesNothing()
    {
        var client = Demo.Start();

        var response = client.ActivateSoftware();

        Assert.Equal(ClientActivationResponseCode.NoTrialPeriod, response.ResponseCode);
        // The message echoes the platform and the count of binding codes the client sent, so this
        // also checks what the request carried.
        Assert.StartsWith("No trial is granted by the licensing stand-in (WindowsUser, 7 binding codes)", response.Message);
        Assert.False(client.IsSoftwareActivated());
        // Looking for the store file itself, for the demo platform and version, shows the refusal
        // wrote nothing to disk, not only that the client reports no activation.
        Assert.False(new ActivationStore(Demo.Options().PlatformType, Demo.Options().Version).FileExists());
    }

    [Fact]
    public void UpdateCheckListsThePublishedVersionsThenAnswersFromTheCache()
    {
        var client = Demo.Start();

        // The first check goes to the server; the message counts four published versions while two
        // entries come back.
        Assert.Equal(ClientCheckUpdatesResponseCode.Ok, client.CheckForUpdates(out var updates, out var message));
        Assert.Equal(new[] { "1.2", "1.3" }, Array.ConvertAll(updates, update => update.Version));
        // Line breaks in Changes survive, so the second entry splits into three lines.
        Assert.Equal(3, updates[1].Changes.Split('\n').Length);
        // The en dash checks that non-ASCII text comes back intact.
        Assert.EndsWith("Faster start \u2013 half the time", updates[0].Changes);
        Assert.Equal("4 versions published.", message);

        // A second check right after is answered from the cache, with the same two entries and a
        // message saying when the server may be asked again.
        Assert.Equal(ClientCheckUpdatesResponseCode.OkButCache, client.CheckForUpdates(out updates, out message));
        Assert.Equal(2, updates.Length);
        Assert.StartsWith("You can check again for updates on ", message);
    }

    [Fact]
    public void NewsletterSubscribesOnceAndRefusesAMalformedAddress()
    {
        var client = Demo.Start();
        var address = NewAddress();

        Assert.Equal(ClientSubscribeForNewsResponseCode.Ok, client.SubscribeForNews(address).ResponseCode);
        var again = client.SubscribeForNews(address);
        Assert.Equal(ClientSubscribeForNewsResponseCode.AlreadySubscribed, again.ResponseCode);
        Assert.Equal(address + " is subscribed already.", again.Message);
        // A string with a space and no at sign is refused as WrongEmail.
        Assert.Equal(ClientSubscribeForNewsResponseCode.WrongEmail, client.SubscribeForNews("no address").ResponseCode);
    }

    [Fact]
    public void LinksAreRefreshedFromTheServerWhenTheFirstOneDoesNotAnswer()
    {
        // This test seeds the connection link store, so it works on its own options and removes
        // them with Demo.Clean(options) in finally.
        var options = Demo.OwnVersion();
        var key = KeyFactory.ReadSymmetricKey(options.AesEncryptionKey);
        var store = new ConnectionLinkStore(options.PlatformType, options.Version);
        try
        {
            // The first saved link does not answer and the second is the StandIn URL, so the
            // subscriber must move on to the next link to succeed.
            store.SaveWithEncryption(key, new[] { "http://127.0.0.1:9/itp/", StandIn.Url });

            var result = new NewsSubscriber(options, null).SubscribeForNews(NewAddress(), Machine("a"));

            Assert.Equal(ClientSubscribeForNewsResponseCode.Ok, result.ClientResponseCode);
            Assert.True(store.TryLoad(key, out var connections));
            // After the successful call the store holds only the StandIn URL, so the link that did
            // not answer is dropped.
            Assert.Equal(new[] { StandIn.Url }, connections.ConnectionLinks);
        }
        finally
        {
            Demo.Clean(options);
        }
    }

    [Fact]
    public void ActivationByCertificateFilesReadsTheVendorsRefusal()
    {
        var client = Demo.Start();
        var request = Path.Combine(_folder, "activation.request");
        var response = Path.Combine(_folder, "activation.response");

        // Writing the request file succeeds without any refusal; the refusal only shows once the
        // answer file is read back.
        Assert.Equal(ClientActivationResponseCode.Ok, client.CreateActivationRequestCertificate(request).ResponseCode);
        // AnswerCertificate turns the request file into a response file, standing in for the
        // vendor's side of the exchange.
        Assert.True(_standIn.Server.AnswerCertificate(request, response));
        var result = client.UseActivationResponseCertificate(response);

        Assert.Equal(ClientActivationResponseCode.NoTrialPeriod, result.ResponseCode);
        Assert.StartsWith("No trial is granted", result.Message);
        Assert.False(client.IsSoftwareActivated());
    }

    [Fact]
    public void RegistrationBringsBackTheRefusalCode()
    {
        var client = Demo.Start();

        var response = client.RegisterSoftware("TELVORIX-SAMPLE-0001");

        // The message is the refusal code's own name, and a refused registration leaves
        // GetLicenseCode returning string.Empty.
        Assert.Equal(ClientRegistrationResponseCode.LicenseIsNotAvailable, response.ResponseCode);
        Assert.Equal(nameof(ClientRegistrationResponseCode.LicenseIsNotAvailable), response.Message);
        Assert.False(client.IsSoftwareRegistered());
        Assert.Equal(string.Empty, client.GetLicenseCode());
    }

    [Fact]
    public void DeregistrationWithoutAStoredLicenceReportsLicenseNotFound()
    {
        var client = Demo.Start();

        // With no licence stored, the message is the enum name LicenseNotFound.
        Assert.Equal(ClientDeregisterSoftwareResponseCode.LicenseNotFound.ToString(), client.DeregisterSoftware().Message);
    }

    [Fact]
    public void UnbindingReportsTheServersAnswerForEachMachine()
    {
        Demo.Start();
        var results = new HardwareUnbinder(Demo.Options(), null).UnbindMany("TELVORIX-SAMPLE-0001", new[] { Machine("a"), Machine("b") }).UnbindResults;

        Assert.Equal(2, results.Length);
        Assert.All(results, result => Assert.Equal(ClientDeregisterSoftwareResponseCode.LicenseNotFound, result.ResponseCode));
        // Machines are counted from one in the message, so the second of two reads "machine 2 of
        // 2".
        Assert.Equal("Licence code TELVORIX-SAMPLE-0001 has no machine 2 of 2 bound by the licensing stand-in.", results[1].Message);
    }

    [Fact]
    public void RenewalChecksBothCodesBeforeTheServerRefusesThem()
    {
        var client = Demo.Start();

        // Each malformed code gets its own answer, the renewal code first; only the well-formed
        // pair gets the server's refusal, naming both codes.
        Assert.Equal(ClientRenewalResponseCode.WrongRenewalCode, client.RenewLicenseCode("RENEW", "P121-99-SAMPLE-1").ResponseCode);
        Assert.Equal(ClientRenewalResponseCode.WrongLicenseCode, client.RenewLicenseCode("P121-99-RENEW-1", "LICENCE").ResponseCode);
        var refused = client.RenewLicenseCode("P121-99-RENEW-1", "P121-99-SAMPLE-1");
        Assert.Equal(ClientRenewalResponseCode.RenewalIsNotAvailable, refused.ResponseCode);
        Assert.Equal("Renewal code P121-99-RENEW-1 for licence code P121-99-SAMPLE-1 is not known to the licensing stand-in.", refused.Message);
    }

    [Fact]
    public void ValidationMapsTheServersRefusal()
    {
        Demo.Start();
        // The refused validation maps to LicenseIsNotAvailable and carries no LicenseInfo.
        var validation = new LicenseValidationService(Demo.Options(), null).Validate("TELVORIX-SAMPLE-0001", Machine("a"));

        Assert.Equal(ClientLicenseValidationResponseCode.LicenseIsNotAvailable, validation.ClientResponseCode);
        Assert.Null(validation.LicenseInfo);
    }

    [Fact]
    public void RegistrationAndRenewalByCertificateFilesReadTheVendorsRefusal()
    {
        var client = Demo.Start();
        var request = Path.Combine(_folder, "registration.request");
        var response = Path.Combine(_folder, "registration.response");

        Assert.Equal(ClientRegistrationResponseCode.Ok, client.CreateRegistrationRequestCertificate(request, "P121-99-SAMPLE-7").ResponseCode);
        // Creating the request records the licence code, so it is readable before any answer
        // arrives.
        Assert.Equal("P121-99-SAMPLE-7", client.GetLastUsedLicenseCode());
        Assert.True(_standIn.Server.AnswerCertificate(request, response));
        var registration = client.UseRegistrationResponseCertificate(response);
        // Through certificate files the refusal maps to CannotRegister, whereas online
        // registration gives LicenseIsNotAvailable.
        Assert.Equal(ClientRegistrationResponseCode.CannotRegister, registration.ResponseCode);
        Assert.StartsWith("Licence code P121-99-SAMPLE-7 is not known", registration.Message);

        // The same two paths serve the renewal round after the registration round.
        Assert.Equal(ClientRenewalResponseCode.Ok, client.CreateRenewalRequestCertificate(request, "P121-99-RENEW-7", "P121-99-SAMPLE-7").ResponseCode);
        Assert.True(_standIn.Server.AnswerCertificate(request, response));
        var renewal = client.UseRenewalResponseCertificate(response);
        Assert.Equal(ClientRenewalResponseCode.CannotRenew, renewal.ResponseCode);
        Assert.StartsWith("Renewal code P121-99-RENEW-7 for licence code P121-99-SAMPLE-7", renewal.Message);
    }

    [Fact]
    public void LicenceFileBesideTheProgramIsSentOnceAndAgainWhenItChanges()
    {
        var options = Demo.OwnVersion();
        // The licence file goes in the working folder with the in-place licence extension, and
        // Initialize is called after it is written.
        var file = Path.Combine(FoldersService.WorkingFolder, "test" + FileExtensions.InPlaceLicense);
        try
        {
            // UTF8Encoding(true) writes a byte-order mark ahead of the code, so reading the file
            // must cope with it.
            File.WriteAllText(file, "TELVORIX-FILE-0001", new UTF8Encoding(true));
            var manager = new LicenseStateManager(options, null);
            manager.Initialize();

            // TryRegister returns true when it sends the file's code; with unchanged content the
            // second call returns false, and new content makes it send again.
            Assert.True(manager.TryRegister(Machine("a"), out var registration));
            Assert.StartsWith("Licence code TELVORIX-FILE-0001 is not known", registration.Message);
            Assert.False(manager.TryRegister(Machine("a"), out registration));
            File.WriteAllText(file, "TELVORIX-FILE-0002", new UTF8Encoding(true));
            Assert.True(manager.TryRegister(Machine("a"), out registration));
            Assert.StartsWith("Licence code TELVORIX-FILE-0002 is not known", registration.Message);
        }
        finally
        {
            // The file is deleted before Demo.Clean so no later test in the working folder finds
            // it.
            File.Delete(file);
            Demo.Clean(options);
        }
    }
}
