/*
 * Holds one contact: a phone number with last and first name.
 */
namespace WhatsappMarketingBulkSender.Models
{
    public class NumberModel
    {        
        public string Number {get; set;}
        public string LastName {get; set;}
        public string FirstName {get; set;}
    }
}
