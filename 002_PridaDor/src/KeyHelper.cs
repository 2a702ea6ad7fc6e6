using System;
using System.IO;
using System.Text;
using PridaDor.Constants;
using PridaDor.Services.Local;

/// <summary>
/// Кэш последнего использованного кода лицензии, по одному файлу на проект
/// </summary>
internal static class KeyHelper
{
    #region Private methods

    /// <summary>
    /// Специальное имя для файла, соответствующего конкретному реестру
    /// </summary>
    /// <param name="machineKey">ключ кэширования реестра </param>
    /// <returns>  специальное имя для файла, соответствующего реестру </returns>
    private static string GetNameByMachineKey(Guid machineKey)
    {
        // The name is the GUID as 32 hex digits without hyphens, then the working-folder hash,
        // then the GUID again.
        return string.Format("{0}{1}{0}",
            machineKey.ToString("N"),
            FoldersService.GetWorkingFolderHash());
    }

    /// <summary>
    /// Зашифрование строки в Base64
    /// </summary>
    /// <param name="text"> текст доя зашифрования </param>
    /// <returns> текст, зашифрованный в Base64 </returns>
    private static string EncodeTo64(string text)
    {
        // Encoding.Default is the system ANSI code page. Text with characters outside it does not
        // round-trip, and results can differ between machines.
        byte[] toEncodeAsBytes = Encoding.Default.GetBytes(text);
        string encodeText = Convert.ToBase64String(toEncodeAsBytes);
        return encodeText;
    }

    /// <summary>
    /// Расшифрование Base64 в строку
    /// </summary>
    /// <param name="text"> текст доя Base64 </param>
    /// <returns> расшифрованный текст </returns>
    private static string DecodeFrom64(string text)
    {
        // Throws FormatException on input that is not Base64.
        byte[] encodedAsBytes = Convert.FromBase64String(text);
        string returnValue =  Encoding.Default.GetString(encodedAsBytes);
        return returnValue;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Файл кэша для реестра machineKey, в папке данных пользователя
    /// </summary>
    private static string GetFilePath(Guid machineKey)
    {
        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Folders.ClientRoot);
        Directory.CreateDirectory(folder);
        return Path.Combine(folder, GetNameByMachineKey(machineKey));
    }

    /// <summary>
    /// Сохранить кэшируемые данные для реестра machineKey
    /// </summary>
    /// <param name="machineKey"> ключ кэширования реестра </param>
    /// <param name="cachedData"> кэшируемые данные </param>
    /// <returns> true, если данные записаны </returns>
    public static bool SaveGuidKey(Guid machineKey, string cachedData)
    {
        return CertificateFile.TryWriteAllBytes(GetFilePath(machineKey), Encoding.ASCII.GetBytes(EncodeTo64(cachedData)));
    }

    /// <summary>
    /// Загрузить кэшированные данные для реестра machineKey
    /// </summary>
    /// <param name="machineKey"> ключ кэширования реестра </param>
    /// <param name="cachedData"> загруженные данные (пустая строка, если их нет) </param>
    /// <returns> true, если данные прочитаны </returns>
    public static bool TryGetGuidKey(Guid machineKey, out string cachedData)
    {
        cachedData = string.Empty;
        byte[] bytes;
        if (!CertificateFile.TryReadAllBytes(GetFilePath(machineKey), out bytes))
            return false;
        try
        {
            cachedData = DecodeFrom64(Encoding.ASCII.GetString(bytes));
            return true;
        }
        catch (FormatException)
        {
            return false;
        }
    }

    #endregion
}
