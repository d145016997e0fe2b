/*
 * Holds two static strings that name the bill types, tax billing and abbreviated billing.
 */
namespace print_listener.PrintViewModels
{
    public static class BillingType
    {
        public  static string TaxBilling = "Tax Billing";
        public static string AbbrBilling = "Abbreviate Billing";

    }
}
