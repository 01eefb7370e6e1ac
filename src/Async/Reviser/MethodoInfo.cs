/*
 * Builds the message that a licence check returns beside its status: the server's answer (or the
 * error code), the licence code and the product id, joined by '|'.
 */
namespace Async.Reviser
{
    public static class MethodoInfo
    {
        public static string IPEndPointer(string answer, string code, string productId)
        {
            return answer + "|" + code + "|" + productId;
        }
    }
}
