/*
 * Holds one automatic reply: its Stector value, message text and file name.
 */
using System;

namespace WhatsappMarketingBulkSender.Models
{
    public class MessageAutoReplayModel
    {

        public String Stector {get; set;}
        public String Message {get; set;}
        public String FileName {get; set;}
    }
}
