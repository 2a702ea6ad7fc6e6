using System.IO;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Services.Local;

/// <summary>
/// Service for writing/reading the encrypted list of licensing server links
/// </summary>
internal sealed class ConnectionLinkStore : EncryptedFileStore
{
    private static readonly System.Xml.Serialization.XmlSerializer TheSerializer =
        System.Xml.Serialization.XmlSerializer.FromTypes(new [] {typeof(LocalRemoteConnections)})[0];

    public ConnectionLinkStore(PridaDor.Bo.PlatformType platformType, System.Guid versionId)
    {
        string folder = FoldersService.CreateProjectVersionFolder(platformType, versionId);
        SetFilePath(Path.Combine(folder, FileNames.GetConnectionsFileName()));
    }

    public bool SaveWithEncryption(SymmetricKey key, string[] links)
    {
        return WriteEncrypted(TheSerializer, key, new LocalRemoteConnections { ConnectionLinks = links });
    }

    public bool TryLoad(SymmetricKey key, out LocalRemoteConnections connections)
    {
        connections = null;
        object result;
        if (!ReadEncrypted(TheSerializer, key, out result))
        {
            return false;
        }

        connections = (LocalRemoteConnections) result;
        return true;
    }
}
