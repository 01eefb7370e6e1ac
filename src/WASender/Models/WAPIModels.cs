/*
 * Data the chat-client helpers read from the page: contacts, groups, messages, members and
 * number checks. Field names follow the JSON keys the page scripts emit.
 */
using System;
using System.Collections.Generic;

namespace WASender.Models
{
    /// <summary>
    /// Labels is one string, not a list.
    /// </summary>
    public class WAPI_ContactModel
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string Labels { get; set; }
        public string countryShortCode { get; set; }
        public string ProfilePic { get; set; }
    }

    /// <summary>
    /// The send, join and warm-up tools use GroupId as the destination; GroupName is only for
    /// display.
    /// </summary>
    public class WAPI_GroupModel
    {
        public string GroupId { get; set; }
        public string GroupName { get; set; }
    }

    /// <summary>
    /// isGroupMsg and unreadCount are typed values; the other fields are strings.
    /// </summary>
    public class UnReadMessagesModel
    {
        public string id { get; set; }
        public string chatId { get; set; }
        public string body { get; set; }
        public string from { get; set; }
        public string sender { get; set; }
        public string number { get; set; }
        public bool isGroupMsg { get; set; }
        public int unreadCount { get; set; }
    }

    public class ButtonsModel
    {
    }

    public class MesageModel
    {
    }

    public class ActiveMemberModel
    {
        public string id { get; set; }
        public string number { get; set; }
        public bool isAdmin { get; set; }
        public bool isSuperAdmin { get; set; }
        public int count { get; set; }
    }

    public class GroupMembersModel
    {
        public string number { get; set; }
    }

    /// <summary>
    /// numberExists is a bool, so a missing key reads as false.
    /// </summary>
    public class NumberFilterFReturnModel
    {
        public string id { get; set; }
        public bool numberExists { get; set; }
    }

    public class ContactModel
    {
        public string number { get; set; }
    }

    /// <summary>
    /// size and announce are strings, not numbers or booleans; participants is a list of strings.
    /// </summary>
    public class GroupInfoModel
    {
        public string status { get; set; }
        public string announce { get; set; }
        public string desc { get; set; }
        public string size { get; set; }
        public string subject { get; set; }
        public List<string> participants { get; set; }
    }

    /// <summary>
    /// item is nested so the purchase's id arrives as an int under its own object.
    /// </summary>
    public class PurchaseCodeModel
    {
        public PurchaseItem item { get; set; }

        public class PurchaseItem
        {
            public int id { get; set; }
        }
    }

    /// <summary>
    /// The dates are DateTime values and validDays and Item_id are ints; the codes are strings.
    /// </summary>
    public class ActivationModel
    {
        public string ActivationCode { get; set; }
        public int validDays { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int Item_id { get; set; }
        public string purchasecode { get; set; }
    }
}
