/*
 * Attachments of a message: a contact card, a location, and the file entry that carries them.
 */
namespace WASender.Models
{
    public class ContactMessageModel
    {
        public string name { get; set; }
        public string number { get; set; }
    }

    public class LocationMessageModel
    {
        public string lat { get; set; }
        public string lng { get; set; }
        public string name { get; set; }
        public string address { get; set; }
        public string url { get; set; }
    }

    public class FilesModel
    {
        public string Id { get; set; }
        public string type { get; set; }
        public ContactMessageModel contactMessageModel { get; set; }
        public LocationMessageModel locationMessageModel { get; set; }
    }

    /// <summary>Settings read from GeneralSettings.json beside the program.</summary>
    public class GeneralSettingsModel
    {
        /// <summary>0: the embedded browser; 1: Chrome through Selenium.</summary>
        public int browserType { get; set; }
    }
}
