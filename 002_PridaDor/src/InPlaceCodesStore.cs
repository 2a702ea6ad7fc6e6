/*
 * Saves and loads a LocalInPlaceCodes object in an encrypted file through the EncryptedFileStore
 * helpers. The file sits in the platform- and product-specific folder from FoldersService, under
 * the name from FileNames.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Services.Local;

/// <summary>
/// Кэширование встроенных кодов
/// </summary>
internal sealed class InPlaceCodesStore : EncryptedFileStore
{
    #region Ctor

    public InPlaceCodesStore(PlatformType platformType, Guid productKey)
    {
        var serviceFolder = FoldersService.CreateProjectVersionFolder(platformType, productKey);
        var fileName = FileNames.GetInPlaceCodesFileName();
        var filePath = Path.Combine(serviceFolder, fileName);
        SetFilePath(filePath);
    }

    #endregion

    #region Private fields

    /// <summary>
    /// One serializer is shared by all instances; FromTypes returns one serializer per type given,
    /// here exactly one.
    /// </summary>
    private static readonly XmlSerializer InPlaceCodesSerializer = XmlSerializer.FromTypes(new[] { typeof(LocalInPlaceCodes) })[0];

    #endregion

    #region Public methods

    public bool SaveInPlaceCodes(SymmetricKey key, LocalInPlaceCodes codes)
    {
        return WriteEncrypted(InPlaceCodesSerializer, key, codes);
    }

    public bool LoadInPlaceCodes(SymmetricKey key, out LocalInPlaceCodes codes)
    {
        // codes stays null whenever false is returned, including when the file is missing or was
        // deleted as unreadable.
        codes = null;

        object responseHandler;
        if (!ReadEncrypted(InPlaceCodesSerializer, key, out responseHandler))
            return false;

        // ReadEncrypted gives an object; the serializer built for LocalInPlaceCodes is what makes
        // this cast expected to hold.
        codes = (LocalInPlaceCodes)responseHandler;

        return true;
    }

    #endregion
}
