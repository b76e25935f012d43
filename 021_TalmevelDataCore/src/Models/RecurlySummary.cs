namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// RecurlySummary, summarizes the customer's billing information
    /// </summary>
    public class RecurlySummary
    {
        /// <summary>
        /// Subscription summary, summing together customer's current subscriptions
        /// </summary>
        public RecurlySubscriptionSummary SubscriptionSummary;

        /// <summary>
        /// The customer's billing information
        /// </summary>
        public RecurlyBillingInfo BillingInfo;

        /// <summary>
        /// An array of RecurlyInvoices for the customer (invoices are in order from latest to earliest)
        /// </summary>
        public RecurlyInvoice[] Invoices;
        
        /// <summary>
        /// An array of RecurlyTransactions for the customer (transactions are in order from latest to earliest)
        /// </summary>
        public RecurlyTransaction[] Transactions;
    }

    /// <summary>
    /// RecurlyBillingInfo
    /// </summary>
    public class RecurlyBillingInfo
    {
        /// <summary>
        /// Address
        /// </summary>
        public string Address1;

        /// <summary>
        /// Address, second line (optional)
        /// </summary>
        public string Address2;

        /// <summary>
        /// City
        /// </summary>
        public string City;

        /// <summary>
        /// State
        /// </summary>
        public string State;

        /// <summary>
        /// Postal code (zip code for the US)
        /// </summary>
        public string PostalCode;

        /// <summary>
        /// Country (two letter country code, subject to possibly changing in the future)
        /// </summary>
        public string Country;

        /// <summary>
        /// The datetime of the last time billing information was updated (UTC DateTime)
        /// </summary>
        public string UpdatedAt;

        /// <summary>
        /// First name on Recurly account
        /// </summary>
        public string FirstNameOnAccount;

        /// <summary>
        /// Last name on Recurly account
        /// </summary>
        public string LastNameOnAccount;

        /// <summary>
        /// Last four of the associated credit card
        /// </summary>
        public string LastFourCard;
    }

    /// <summary>
    /// RecurlySubscriptionSummary, summing together customer's current subscriptions
    /// </summary>
    public class RecurlySubscriptionSummary
    {
        /// <summary>
        /// Current state
        /// </summary>
        public RecurlyStatus CurrentState;

        /// <summary>
        /// Active recurly subscription (will be null if there are no active subscriptions)
        /// </summary>
        public RecurlySubscription ActiveSubscription;

        /// <summary>
        /// All valid subscriptions. This includes active, future, and canceled subscriptions,
        /// but specifically excludes expired subscriptions, as well as subscriptions which were
        /// sitting in an open state and never completed
        /// </summary>
        public RecurlySubscription[] Subscriptions;
    }

    /// <summary>
    /// RecurlySubscription Values (https://dev.recurly.com/docs/object-subscription),
    /// details the billing period for the customer, along with how much they're paying and
    /// which plans they're paying for
    /// </summary>
    public class RecurlySubscription
    {
        /// <summary>
        /// SubscriptionBaseState is an enum which represents the different possible state for a recurly subscription
        /// </summary>
        public SubscriptionBaseState State;

        /// <summary>
        /// Plan code
        /// </summary>
        public string PlanCode;

        /// <summary>
        /// When the current period started (DateTime string)
        /// </summary>
        public string CurrentPeriodStartedAt;

        /// <summary>
        /// When the current period ends (DateTime string)
        /// </summary>
        public string CurrentPeriodEndsAt;
    }

    /// <summary>
    /// RecurlyInvoice, detailing the charges for a specific invoice, along with the current status of that invoice
    /// </summary>
    public class RecurlyInvoice
    {
        /// <summary>
        /// The number for the invoice
        /// </summary>
        public int InvoiceNumber;

        /// <summary>
        /// The current state (open or paid) for this invoice
        /// </summary>
        public string State;

        /// <summary>
        /// The last time payment was attempted for the invoice
        /// </summary>
        public string DueOn;

        /// <summary>
        /// The currency that the customer's payments are denoted in ('USD' or 'CAD')
        /// </summary>
        public string Currency;

        /// <summary>
        /// The total amount charged for the invoice (in cents)
        /// </summary>
        public int TotalInCents;

        /// <summary>
        /// Discounts (in cents) which were applied to the invoice total
        /// </summary>
        public int DiscountInCents;

        /// <summary>
        /// The tax (in cents) that was applied to the bill total
        /// </summary>
        public int TaxInCents;

        /// <summary>
        /// The rate that the tax in tax_in_cents was calculated at
        /// </summary>
        public string TaxRate;

        /// <summary>
        /// The region the tax was calculated for (two letter country code)
        /// </summary>
        public string TaxRegion;

        /// <summary>
        /// A flag for whether or not the tax_type is vat
        /// </summary>
        public bool TaxTypeIsVat;

        /// <summary>
        /// An array of adjustments which were applied to the invoice
        /// </summary>
        public RecurlyAdjustment[] adjustments;
    }

    /// <summary>
    /// RecurlyTransaction, details a transaction which was run through the customer's account (a transaction should
    /// emit for each payment method attempted, metadata attached to each transaction.recurly_error_code)
    /// </summary>
    public class RecurlyTransaction
    {
        /// <summary>
        /// The time the transaction was collected at (UTC DateTime)
        /// </summary>
        public System.DateTime CollectedAt;

        /// <summary>
        /// Error code on the transaction (should be null unless the transaction failed): https://dev.recurly.com/docs/list-transaction-error-codes
        /// </summary>
        public string ErrorCode;

        /// <summary>
        /// Error code on the transaction (a suggestion on the best way to fix the error): https://dev.recurly.com/docs/list-transaction-error-codes
        /// </summary>
        public string CustomerMessage;

        /// <summary>
        /// A message describing the transaction result
        /// </summary>
        public string Message;

        /// <summary>
        /// The purpose of the transaction (ex., purchase, refund) - probable values https://github.com/recurly/recurly-client-net/blob/master/src/Recurly/Enums/TransactionType.cs
        /// </summary>
        public string Action;

        /// <summary>
        /// The status of the transaction (generally either success or failed) - probable values https://github.com/recurly/recurly-client-net/blob/master/src/Recurly/Enums/TransactionStatus.cs
        /// </summary>
        public string Status;
    }

    /// <summary>
    /// RecurlyAdjustment (a charge or credit (a positive or negative adjustment) applied to a customer account)
    /// </summary>
    public class RecurlyAdjustment
    {
        /// <summary>
        /// The amount which was sent to the unit_amount_in_cents for the adjustment
        /// </summary>
        public int Quantity;

        /// <summary>
        /// The api code for the charge applied to the account
        /// </summary>
        public string ProductCode;

        /// <summary>
        /// The total amount charged or credited as a result of this adjustment
        /// </summary>
        public int TotalInCents;

        /// <summary>
        /// The amount per quantity to be adjusted
        /// </summary>
        public int UnitAmountInCents;
    }
}
