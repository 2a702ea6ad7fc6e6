/*
 * Returns the update list for the configured platform and version, from an encrypted local cache
 * until the cached NextAllowedCheckUtc is reached and from the server after that. The AES key read
 * from the options both decrypts the cache and is passed to RequestClient. A server reply is
 * mapped to LocalProductUpdates and saved only for two response codes. Cached and fresh results
 * both pass through FilterUpdates, which drops updates not yet published and those listed before
 * the current public version.
 */
using System;
using System.Collections.Generic;
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Bo.Core.Request;
using PridaDor.Bo.Core.Response;
using PridaDor.Bo.PluginsXml;
using PridaDor.Constants;
using PridaDor.Services.Encryption;
using SymmetricKey = PridaDor.Bo.Core.SymmetricKey;

internal sealed class ProductUpdateChecker
{
    private readonly ProjectOptionsManualProtection options;
    private readonly ProxySettings proxySettings;

    public ProductUpdateChecker(ProjectOptionsManualProtection options, ProxySettings proxy)
    {
        this.options = options;
        proxySettings = proxy;
    }

    /// <summary>
    /// Request all updates from server or local cache. It returns all information the local calling
    /// program needs in order to check for updates. Since a version of the software may have multiple updates, therefore,
    /// the returned value is an container of updates.
    /// </summary>
    /// <returns>All available updates for the given platform</returns>
    public LocalProductUpdates CheckForUpdates()
    {
        LocalProductUpdates storedUpdates;
        SymmetricKey key;
        UpdateCheckStore updateStore = new UpdateCheckStore(options.PlatformType, options.Version);
        key = KeyFactory.ReadSymmetricKey(options.AesEncryptionKey);
        // If the cache can't be read, storedUpdates is handled by the null check further down.
        if (updateStore.TryDecryptLocalUpdates(key, out storedUpdates))
        {
            // Today's UTC date at midnight is compared with the stored time: if
            // NextAllowedCheckUtc is tomorrow at midnight, the cache is used today, but once that
            // day comes the dates are equal and the server is asked.
            if (DateTime.UtcNow.Date < storedUpdates.NextAllowedCheckUtc)
            {
                // The cached response code is replaced with OkButCache, and the message shows the
                // next allowed date in local time.
                LocalProductUpdates localUpdates = FilterUpdates(storedUpdates);
                localUpdates.ClientResponseCode = ClientCheckUpdatesResponseCode.OkButCache;
                localUpdates.Message = string.Format("You can check again for updates on {0}",
                                                     DateFormatter.ConvertUtcToLocal(storedUpdates.NextAllowedCheckUtc));
                return localUpdates;
            }
        }

        // The stored NextAllowedCheckUtc is sent as LastCheckUtc, and DateTime.MinValue is sent
        // when no cache was read.
        DateTime lastCheckUtc = (storedUpdates != null) ? storedUpdates.NextAllowedCheckUtc : DateTime.MinValue;
        CheckUpdatesRequest request =
            new CheckUpdatesRequest {ClientRsaPublicKey = null, LastCheckUtc = lastCheckUtc};
        RsaPublicKey serverKey;
        RsaService.ImportKey(options.RsaPublicKeyBlob, out serverKey);
        RequestClient requestClient = new RequestClient(options.PlatformType, proxySettings);
        object result;
        if (!
            requestClient.TryExecuteRequest(RequestType.CheckUpdates, request, key, serverKey,
                options.Version, out result))
        {
            // Callers must handle null, which means no reply was obtained; the cache path never
            // returns null.
            return null;
        }

        CheckUpdatesResponse response = (CheckUpdatesResponse) result;
        storedUpdates = MapResponse(response);
        // Replies with other codes are not saved, so the next call asks the server again.
        if (response.ResponseCode == CheckUpdatesResponseCode.Ok ||
            response.ResponseCode ==
            CheckUpdatesResponseCode.NotAvailableInSubscription)
        {
            updateStore.SaveLocalUpdates(key, storedUpdates);
        }

        return FilterUpdates(storedUpdates);
    }

    public LocalProductUpdates FilterUpdates(LocalProductUpdates updates)
    {
        ProductUpdateInfo[] productUpdateInfos = Filter(updates.ProductUpdateInfos);
        return new LocalProductUpdates
        {
            ClientResponseCode = updates.ClientResponseCode,
            Message = updates.Message,
            ProductUpdateInfos = productUpdateInfos,
            NextAllowedCheckUtc = updates.NextAllowedCheckUtc
        };
    }

    public LocalProductUpdates MapResponse(CheckUpdatesResponse response)
    {
        return new LocalProductUpdates
        {
            ClientResponseCode = ResponseCodeMapper.ToClientResponseCode(response.ResponseCode),
            Message = response.Message,
            ProductUpdateInfos = response.ProductUpdates,
            NextAllowedCheckUtc = response.NextAllowedCheckUtc
        };
    }

    private ProductUpdateInfo[] Filter(IEnumerable<ProductUpdateInfo> updateInfos)
    {
        DateFilter dateFilter = new DateFilter();
        if (updateInfos == null)
        {
            return null;
        }

        // The cutoff is set once, so every entry is compared against the same instant.
        dateFilter.cutoffUtc = DateTime.UtcNow;
        var updates =
            new List<ProductUpdateInfo>(updateInfos);
        int index;
        // Each pass removes the first update published after the cutoff, until none is left;
        // published updates keep their order.
        do
        {
            index = updates.FindIndex(dateFilter.IsPublishedAfter);
            if (index < 0)
            {
                break;
            }

            updates.RemoveAt(index);
        } while (index >= 0);

        if (options.PublicProductVersion == null)
        {
            return updates.ToArray();
        }

        // Finds the first entry whose VersionInternal matches the current public version exactly
        // (ordinal).
        int versionIndex = updates.FindIndex(delegate(ProductUpdateInfo update)
        {
            return string.CompareOrdinal(update.VersionInternal,
                options.PublicProductVersion.VersionInternal) == 0;
        });
        if (versionIndex >= 0)
        {
            // Drops the entries before the match and keeps the match itself; e.g. [v1, v2, v3]
            // with current v2 gives [v2, v3]. With no match the list is kept whole.
            updates.RemoveRange(0, versionIndex);
        }

        return updates.ToArray();
    }

    /// <summary>
    /// Holds the cutoff so that IsPublishedAfter can be passed to FindIndex as a predicate.
    /// </summary>
    private sealed class DateFilter
    {
        public DateTime cutoffUtc;

        internal bool IsPublishedAfter(ProductUpdateInfo update)
        {
            return update.DatePublished > cutoffUtc;
        }
    }
}
