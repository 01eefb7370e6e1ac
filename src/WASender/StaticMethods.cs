/*
 * Attachment types, as held in the first cell of a message's attachment grid.
 */
namespace WASender
{
    public static class StaticMethods
    {
        public const string file = "file";
        public const string videoNote = "videoNote";
        public const string audio = "audio";
        public const string sticker = "sticker";
        public const string contact = "contact";
        public const string location = "location";
    }
}
