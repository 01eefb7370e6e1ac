/*
 * Pairs a contact with the validity flag from a number check.
 */
using System;

namespace WhatsappMarketingBulkSender.Models
{
    public class NumberValidatorModel
    {
        public Boolean IsValid {get; set;}
        public NumberModel Number {get; set;}

        public NumberValidatorModel(){
            // Starts non-null, so its fields can be set directly.
            Number = new NumberModel();
        }
    }
}
