/*
 * HTTP methods for promo code requests: GET or POST.
 */
namespace Cynora.Promocode {
    public enum HttpMethod {
        GET,
        POST
    }
}
