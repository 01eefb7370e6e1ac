/*
 * Business profile, label and poll report data read from the page (global namespace Models).
 */
using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// All fields but count are strings; count is an int and so reads as 0 whenever it is not set.
    /// </summary>
    public class BusinessProfileModel
    {
        public string number { get; set; }
        public string name { get; set; }
        public string catagory { get; set; }
        public string desc { get; set; }
        public string email { get; set; }
        public string website { get; set; }
    }

    public class LableModel
    {
        public string id { get; set; }
        public string name { get; set; }
        public string color { get; set; }
        public int count { get; set; }
    }

    /// <summary>
    /// One poll, known by its name and message id: each option carries its own list of votes, and
    /// unreactedList holds plain strings kept apart from the options.
    /// </summary>
    public class PollReportModel
    {
        public string PollName { get; set; }
        public string msgId { get; set; }
        public List<PollOption> options { get; set; }
        public List<string> unreactedList { get; set; }

        /// <summary>
        /// Nested inside PollReportModel, so code elsewhere has to name it
        /// PollReportModel.PollOption.
        /// </summary>
        public class PollOption
        {
            public string name { get; set; }
            public List<PollVote> selectedVotesList { get; set; }
        }

        /// <summary>
        /// Each vote keeps only its sender as a string; an option's vote count is the length of its
        /// selectedVotesList.
        /// </summary>
        public class PollVote
        {
            public string sender { get; set; }
        }
    }
}
