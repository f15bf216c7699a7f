/*
 * Plain account record with company contact fields, subscription flags and an integer Id; the
 * empty constructor leaves every property at its default.
 */
using System;

namespace Melvavel.Models
{
    public class Account
    {
        public Account()
        {
        }
        public string CompanyName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// These three are nullable, so unlike IsSuspended they can hold no value at all.
        /// </summary>
        public DateTime? SubscriptionStart { get; set; }
        public bool? IsTrialSubscription { get; set; }
        public bool? IsActive { get; set; }
        public bool IsSuspended { get; set; }
        public bool? IsSmsEnabled { get; set; }
        public int Id { get; set; }
    }
}
