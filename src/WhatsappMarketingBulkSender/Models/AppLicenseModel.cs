/*
 * Holds a licence check result: a validity flag and expiry text.
 */
using System;

namespace WhatsappMarketingBulkSender.Models
{
    public class AppLicenseModel
    {
        public Boolean valid;
        public String Validtill;
    }
}
