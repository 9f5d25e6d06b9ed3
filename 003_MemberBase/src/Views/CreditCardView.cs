/*
 * Draws an on-screen card form made of a background image and seven numeric entries, positioned by
 * relative constraints. The entries hold four four-digit number groups, the expiry month and year,
 * and a three-digit security code. Horizontal sizes come from the parent width capped at 400
 * through GetCappedWidth, while the expiration and security code rows are placed by fractions of
 * the parent height. Each entry's TextChanged handler moves focus to the next entry once it
 * reaches its full length, and the last entry raises CardInfoFilled instead. ShowSavedCreditCard
 * fills the inputs with masked placeholders for a stored card.
 */
using System;

using Xamarin.Forms;

namespace Member.Base.Views
{
	public class CreditCardView : RelativeLayout
	{
		public CreditCardView()
		{
			BackgroundImage = new Image();
			// The background spans the capped width with a 4:3 ratio; for a parent 600 wide it is
			// 400 by 300.
			Children.Add(BackgroundImage, 
				Constraint.RelativeToParent((parent) => { return 0; }), 
				Constraint.RelativeToParent((parent) => { return 0; }), 
				Constraint.RelativeToParent((parent) => { return GetCappedWidth(parent); }),
				Constraint.RelativeToParent((parent) => { return GetCappedWidth(parent) * (3.0/4.0);}));

			CardNumberEntry1 = new Entry()
			{
				Keyboard = Keyboard.Numeric,
				ClassId = "CardNumber",
				StyleId = "Card Number Part 1"
			};
			// Focus moves only when the length is exactly 4, so text that jumps past 4 characters
			// does not advance.
			CardNumberEntry1.TextChanged += (sender, e) => {
				if(CardNumberEntry1.Text.Length == 4) {
					CardNumberEntry2.Focus();
				}
			};
			CardNumberEntry2 = new Entry()
			{
				Keyboard = Keyboard.Numeric,
				ClassId = "CardNumber",
				StyleId = "Card Number Part 2"
			};
			CardNumberEntry2.TextChanged += (sender, e) => {
				if(CardNumberEntry2.Text.Length == 4) {
					CardNumberEntry3.Focus();
				}
			};
			CardNumberEntry3 = new Entry()
			{
				Keyboard = Keyboard.Numeric,
				ClassId = "CardNumber",
				StyleId = "Card Number Part 3"
			};
			CardNumberEntry3.TextChanged += (sender, e) => {
				if(CardNumberEntry3.Text.Length == 4) {
					CardNumberEntry4.Focus();
				}
			};
			CardNumberEntry4 = new Entry()
			{
				Keyboard = Keyboard.Numeric,
				ClassId = "CardNumber",
				StyleId = "Card Number Part 4"
			};
			CardNumberEntry4.TextChanged += (sender, e) => {
				if(CardNumberEntry4.Text.Length == 4) {
					CardExpirationDateMonth.Focus();
				}
			};
			CardExpirationDateMonth = new Entry()
			{
				Keyboard = Keyboard.Numeric,
				ClassId = "CardExpirationDate",
				StyleId = "Card Expiration Month"
			};
			CardExpirationDateMonth.TextChanged += (sender, e) => {
				if(CardExpirationDateMonth.Text.Length == 2) {
					CardExpirationDateYear.Focus();
				}
			};
			CardExpirationDateYear = new Entry
			{
				Keyboard = Keyboard.Numeric,
				ClassId = "CardExpirationDate",
				StyleId = "Card Expiration Year"
			};
			CardExpirationDateYear.TextChanged += (sender, e) => {
				if(CardExpirationDateYear.Text.Length == 2) {
					CardCVC.Focus();
				}
			};
			CardCVC = new Entry()
			{
				Keyboard = Keyboard.Numeric,
				ClassId = "CardCVC",
				StyleId = "Card CVC"
			};
			// End of the focus chain: at exactly three characters it calls CardInfoFilled if a
			// handler is assigned.
			CardCVC.TextChanged += (sender, e) => {
				if(CardCVC.Text.Length == 3 && CardInfoFilled != null) {
					CardInfoFilled();
				}
			};
			CreditCardNumberLabel = new Label {
				Text = "Card Number"
			};
			ValidThruLabel = new Label {
				Text = "Valid thru"
			};

			// The number label sits at y 20 and its entries 30 below at y 50, independent of the
			// parent height.
			Children.Add(CreditCardNumberLabel, 
				CardNumberEntryXConstraint(0), 
				CardNumberSectionYConstraint(0));
			Children.Add(CardNumberEntry1, 
				CardNumberEntryXConstraint(0), 
				CardNumberSectionYConstraint(30), 
				CardNumberEntryWidthConstraint(0));
			Children.Add(CardNumberEntry2, 
				CardNumberEntryXConstraint(1), 
				CardNumberSectionYConstraint(30), 
				CardNumberEntryWidthConstraint(1));
			Children.Add(CardNumberEntry3, 
				CardNumberEntryXConstraint(2), 
				CardNumberSectionYConstraint(30), 
				CardNumberEntryWidthConstraint(2));
			Children.Add(CardNumberEntry4, 
				CardNumberEntryXConstraint(3), 
				CardNumberSectionYConstraint(30), 
				CardNumberEntryWidthConstraint(3));

			// The expiration row starts at 45 percent of the parent height, with its entries 30
			// below the label.
			Children.Add(ValidThruLabel,
				CardExpirationXConstraint(0),
				CardExpirationSectionYConstraint(0));
			Children.Add(CardExpirationDateMonth, 
				CardExpirationXConstraint(0), 
				CardExpirationSectionYConstraint(30), 
				CardExpirationWidthConstraint(0));
			Children.Add(CardExpirationDateYear,
				CardExpirationXConstraint(1), 
				CardExpirationSectionYConstraint(30), 
				CardExpirationWidthConstraint(1));

			// The security code sits at 65 percent of the capped width and 80 percent of the
			// height, with a fixed width of 70.
			Children.Add(CardCVC, 
				Constraint.RelativeToParent((parent) => { return GetCappedWidth(parent) * 0.65; }), 
				Constraint.RelativeToParent((parent) => { return parent.Height * 0.8; }),
				Constraint.RelativeToParent((parent) => { return 70; }));
		}

		public Image BackgroundImage {
			get;
			set;
		}

		public Entry CardNumberEntry1 {
			get;
			set;
		}

		public Entry CardNumberEntry2 {
			get;
			set;
		}

		public Entry CardNumberEntry3 {
			get;
			set;
		}

		public Entry CardNumberEntry4 {
			get;
			set;
		}

		public Entry CardExpirationDateMonth {
			get;
			set;
		}

		public Entry CardExpirationDateYear {
			get;
			set;
		}

		public Entry CardCVC {
			get;
			set;
		}

		public Label CreditCardNumberLabel {
			get;
			set;
		}

		public Label ValidThruLabel {
			get;
			set;
		}

		/// <summary>
		/// Optional callback run when the security code reaches three characters; if it is left
		/// null, nothing is called.
		/// </summary>
		public Action CardInfoFilled {
			get;
			set;
		}

		/// <summary>
		/// Every horizontal constraint passes through this, so on parents wider than 400 the card
		/// stays 400 wide, starting at x 0.
		/// </summary>
		protected double GetCappedWidth(RelativeLayout parent) {
			return Math.Min(parent.Width, 400);
		}

		/// <summary>
		/// Setting Text raises the same TextChanged handlers as typing, so these assignments can
		/// move focus along the chain and, with the three-character code, call CardInfoFilled. Only
		/// the fourth group shows real digits, and it is not switched to password mode.
		/// </summary>
		public void ShowSavedCreditCard(string lastFourNumbers) {
			CardNumberEntry1.Text = "XXXX";
			CardNumberEntry1.IsPassword = true;
			CardNumberEntry2.Text = "XXXX";
			CardNumberEntry2.IsPassword = true;
			CardNumberEntry3.Text = "XXXX";
			CardNumberEntry3.IsPassword = true;
			CardNumberEntry4.Text = lastFourNumbers;

			CardExpirationDateMonth.Text = "XX";
			CardExpirationDateMonth.IsPassword = true;
			CardExpirationDateYear.Text = "XX";
			CardExpirationDateYear.IsPassword = true;

			CardCVC.Text = "XXX";
			CardCVC.IsPassword = true;
		}

		/// <summary>
		/// Gap unit of one thirtieth of the width; at 400 it is about 13.33.
		/// </summary>
		protected double CardViewPadding(double parentWidth) {
			return (parentWidth / 30.0);
		}

		/// <summary>
		/// Four entries share the width left after five gaps, one before each entry and one after
		/// the last. At 400 each entry is (400 - 66.67) / 4 = 83.33.
		/// </summary>
		protected double CardNumberEntryWidth(double parentWidth) {
			return (parentWidth - (5.0*CardViewPadding(parentWidth))) / 4.0;
		}

		/// <summary>
		/// Entry i starts after one leading gap plus i entry-and-gap steps. At 400 the x values are
		/// 13.33, 110, 206.67 and 303.33, and the last entry ends at 386.67, leaving one gap before
		/// the edge.
		/// </summary>
		protected Constraint CardNumberEntryXConstraint(int i) {
			return Constraint.RelativeToParent((parent) => { return CardViewPadding(GetCappedWidth(parent)) + i*(CardNumberEntryWidth(GetCappedWidth(parent)) + CardViewPadding(GetCappedWidth(parent))); });
		}

		protected Constraint CardNumberSectionYConstraint(int offset) {
			return Constraint.RelativeToParent((parent) => { return 20 + offset; });
		}

		protected Constraint CardNumberEntryWidthConstraint(int i) {
			return Constraint.RelativeToParent((parent) => { return CardNumberEntryWidth(GetCappedWidth(parent)); });
		}

		/// <summary>
		/// Two entries fit in the left 42.5 percent of the width minus three gaps; at 400 each is
		/// (170 - 40) / 2 = 65.
		/// </summary>
		protected double CardExpirationEntryWidth(double parentWidth) {
			return (0.425*parentWidth - (3.0*CardViewPadding(parentWidth))) / 2.0;
		}

		/// <summary>
		/// At 400 the month starts at 13.33 and the year at 91.67, ending at 156.67, so the row
		/// plus its trailing gap fills exactly 170.
		/// </summary>
		protected Constraint CardExpirationXConstraint(int i) {
			return Constraint.RelativeToParent((parent) => { return CardViewPadding(GetCappedWidth(parent)) + i*(CardExpirationEntryWidth(GetCappedWidth(parent)) + CardViewPadding(GetCappedWidth(parent))); });
		}

		protected Constraint CardExpirationSectionYConstraint(int offset) {
			return Constraint.RelativeToParent((parent) => { return parent.Height*(0.45) + offset; });
		}

		protected Constraint CardExpirationWidthConstraint(int i) {
			return Constraint.RelativeToParent((parent) => { return CardExpirationEntryWidth(GetCappedWidth(parent)); });
		}
	}
}
