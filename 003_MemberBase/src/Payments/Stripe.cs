/*
 * Declares overridable card checking and card token creation; here validation performs no checks
 * and CreateToken completes with a null string.
 */
using System;
using System.Threading.Tasks;

namespace Member.Base.Payments
{
    public class Stripe
    {
        public Stripe()
        {
        }

        public virtual void ValidateCard(string cardNumber, int expiresMonth, int expiresYear, int cvc) {}

        public virtual async Task<string> CreateToken(string cardNumber, int expiresMonth, int expiresYear, int cvc) {
            string r = await Task.FromResult<string>(null);

            return r;
        }
    }
}
