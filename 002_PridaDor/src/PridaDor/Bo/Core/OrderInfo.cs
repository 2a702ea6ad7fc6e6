/*
 * Holds the customer and address details of an order as plain settable properties. It has no
 * logic, and nothing here fills or checks the values, so any of them may come back null.
 */
namespace PridaDor.Bo.Core
{
    using System;

    /// <summary>
    /// Class with info about order.
    /// </summary>
    public class OrderInfo
    {
        #region Properties

        public DateTime OrderDate { get; set; }
        public string CustomerName { get; set; }
        public string CustomerEmail { get; set; }
        public string Company { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }

        #endregion
    }
}
