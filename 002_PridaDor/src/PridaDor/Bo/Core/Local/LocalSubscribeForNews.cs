/*
 * The client-side code and message returned for a news subscription.
 */
using PridaDor.Constants;

namespace PridaDor.Bo.Core.Local
{
    public class LocalSubscribeForNews
    {
        public ClientSubscribeForNewsResponseCode ClientResponseCode { get; set; }

        public string Message { get; set; }
    }
}
