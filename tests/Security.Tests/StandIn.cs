using System;
using System.IO;
using System.Reflection;

/// <summary>
/// The licensing server stand-in, started once for all tests on the demo options' URL.
/// </summary>
public sealed class StandIn : IDisposable
{
    public const string Url = "http://127.0.0.1:18650/itp/";

    internal StandInServer Server { get; }

    public StandIn()
    {
        Server = new StandInServer(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
        Server.Start(Url);
    }

    public void Dispose()
    {
        Server.Stop();
    }
}

/// <summary>
/// Tests that reach the stand-in or the demo project's data folder run one after another.
/// </summary>
[Xunit.CollectionDefinition("StandIn")]
public sealed class StandInCollection : Xunit.ICollectionFixture<StandIn>
{
}
