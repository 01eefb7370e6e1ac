/*
 * Placeholder tags that message templates use for contact names and a random tag.
 */
namespace WhatsappMarketingBulkSender.Models
{
    public static class NameManager
    {
        public static string LastName = "~!L!~";
        public static string FirstName = "~!F!~";
        public static string FullName = "~!N!~";
        public static string RandomTag = "&RandomTag&";
        }
}
