/*
 * Base for stores that keep one serialized object in one encrypted file. A subclass sets the path
 * in its constructor, then writes and reads through the protected methods with its own
 * XmlSerializer and a symmetric key. Encryption and framing come from EncryptedRequestCodec; disk
 * access goes through CertificateFile.
 */
using System.IO;
using System.Xml.Serialization;
using PridaDor.Bo.Core;

/// <summary>
/// Базовый класс хранения объекта в зашифрованном файле
/// </summary>
internal class EncryptedFileStore
{
    #region Private fields

    /// <summary>
    /// Null until a subclass calls SetFilePath; until then File.Exists reports no file.
    /// </summary>
    private string _filePath;

    #endregion

    #region Ctor

    public EncryptedFileStore()
    {
    }

    #endregion

    #region Protected methods

    protected string GetFilePath()
    {
        return _filePath;
    }

    private void AssignFilePath(string filePath)
    {
        _filePath = filePath;
    }

    protected void SetFilePath(string filePath)
    {
        // The path is trimmed, so leading or trailing spaces never reach the file name.
        AssignFilePath(filePath.Trim());
    }

    /// <summary>
    /// Зашифровать и записать объект в файл
    /// </summary>
    protected bool WriteEncrypted(XmlSerializer serializer, SymmetricKey key, object value)
    {
        var bytes = EncryptedRequestCodec.CreateRequestMessage(serializer, value, key);
        if (!CertificateFile.TryWriteAllBytes(GetFilePath(), bytes))
            return false;

        return true;
    }

    /// <summary>
    /// Прочитать и расшифровать объект из файла; повреждённый файл удаляется
    /// </summary>
    protected bool ReadEncrypted(XmlSerializer serializer, SymmetricKey key, out object value)
    {
        value = null;

        if (!FileExists())
            return false;

        byte[] bytes;
        if (!CertificateFile.TryReadAllBytes(GetFilePath(), out bytes))
            return false;

        // A file that cannot be decrypted or parsed (for example, one written with another key) is
        // deleted, so the next read reports no file.
        if (!EncryptedRequestCodec.TryParseRequestMessage(serializer, bytes, key, out value))
        {
            DeleteFile();
            return false;
        }

        return true;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Returns false when there was no file to delete. Errors from File.Delete propagate to the
    /// caller.
    /// </summary>
    public bool DeleteFile()
    {
        if (!FileExists())
            return false;

        File.Delete(GetFilePath());
        return true;
    }

    public bool FileExists()
    {
        return File.Exists(GetFilePath());
    }

    #endregion
}
