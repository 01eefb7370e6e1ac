/*
 * Holds a keyword match result: match counts and the matched automatic reply.
 */
using System;

namespace WhatsappMarketingBulkSender.Models
{
    public class MatchingModel
    {
        public Boolean IsMatched {get; set;} = false;

        public int CountMatching {get; set;} = 0;
        public int CountKeyWord {get; set;} = 0;
        public int matching {get; set;} = 0;

        /// <summary>
        /// Only code in this assembly can set it.
        /// </summary>
        public MessageAutoReplayModel MessageAutoReplay {get; internal set;}
    }
}
