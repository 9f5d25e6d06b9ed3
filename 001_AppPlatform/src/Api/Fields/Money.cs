/*
 * Holds an amount in hundredths of a currency unit plus a currency code, both serialized, and
 * formats them for display using a fixed table of four currency symbols.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace App.Platform.Api.Fields
{
    [DataContract]
    public class Money
    {
        /// <summary>
        /// The lookup table for CurrencySymbol. It has no DataMember attribute, so it is not part
        /// of the serialized data.
        /// </summary>
        readonly Dictionary<string, string> currencySymbols;

        public Money()
        {
            currencySymbols = new Dictionary<string, string>
            {
                {"USD", "$"},
                {"AUD", "$"},
                {"EUR", "€"},
                {"GBP", "£"},
            };
        }

        [DataMember(Name = "amount")]
        public long Amount { get; set; }

        [DataMember(Name = "currency_code")]
        public string CurrencyCode { get; set; }

        public string CurrencySymbol
        {
            // A code missing from the table throws KeyNotFoundException, and a null CurrencyCode
            // throws ArgumentNullException.
            get { return currencySymbols[CurrencyCode]; }
        }

        public string PrettyPrice
        {
            // For example, Amount 1999 with USD gives "$ 19.99". The decimal separator follows the
            // current culture.
            get { return CurrencySymbol + " " + (Amount/100.0).ToString("0.00"); }
        }
    }
}
