// Stand-ins for the SDKs the app's Android side binds: Parse (an in-memory current installation that
// keeps what is put and saved), Google Analytics (records the hits sent) and Stripe's Android
// binding (card checks done for real; creating a token answers unpaid, i.e. fails, unless a test's
// own call lets it issue one).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;

namespace Com.Parse
{
	public static class Parse
	{
		public static string ApplicationId { get; private set; }
		public static string ClientKey { get; private set; }

		public static void Initialize(Context context, string applicationId, string clientKey)
		{
			ApplicationId = applicationId;
			ClientKey = clientKey;
		}
	}

	public static class ParsePushService
	{
		public static Java.Lang.Class DefaultPushCallback { get; private set; }

		public static void SetDefaultPushCallback(Context context, Java.Lang.Class callback)
		{
			DefaultPushCallback = callback;
		}
	}

	public class ParseInstallation
	{
		static readonly ParseInstallation current = new ParseInstallation();

		/// <summary>This device's installation; Parse must have been initialised with its keys.</summary>
		public static ParseInstallation CurrentInstallation => string.IsNullOrEmpty(Parse.ApplicationId) || string.IsNullOrEmpty(Parse.ClientKey)
			? throw new InvalidOperationException("You must call Parse.initialize() before using the Parse library.")
			: current;

		/// <summary>What the installation holds, initialised or not (for tests).</summary>
		public static ParseInstallation Stored => current;

		readonly Dictionary<string, object> pending = new Dictionary<string, object>();

		/// <summary>What the last save stored.</summary>
		public Dictionary<string, object> Saved { get; } = new Dictionary<string, object>();

		public void Put(string key, string value) => pending[key] = value;
		public void Put(string key, int value) => pending[key] = value;
		public void Put(string key, long value) => pending[key] = value;
		public void Put(string key, Java.Lang.Object value) => pending[key] = value.Value;

		/// <summary>
		/// Unlike Parse, which saves to its server in the background, this copies the pending
		/// values into Saved at once, on the calling thread, and sends nothing.
		/// </summary>
		public void SaveInBackground()
		{
			lock (Saved)
			{
				foreach (var entry in pending)
				{
					Saved[entry.Key] = entry.Value;
				}
			}
		}
	}
}

namespace Android.Gms.Analytics
{
	public class GoogleAnalytics
	{
		static readonly GoogleAnalytics instance = new GoogleAnalytics();

		public static GoogleAnalytics GetInstance(Context context) => instance;

		public int LocalDispatchPeriod { get; private set; }

		public List<Tracker> Trackers { get; } = new List<Tracker>();

		/// <summary>
		/// Only stored here; Google Analytics uses this period to dispatch queued hits, and this
		/// stub dispatches none.
		/// </summary>
		public void SetLocalDispatchPeriod(int seconds)
		{
			LocalDispatchPeriod = seconds;
		}

		public Tracker NewTracker(string trackingId)
		{
			var tracker = new Tracker(trackingId);
			Trackers.Add(tracker);
			return tracker;
		}
	}

	public class Tracker
	{
		internal Tracker(string trackingId)
		{
			TrackingId = trackingId;
		}

		public string TrackingId { get; }
		public string AppVersion { get; private set; }
		public string AppName { get; private set; }
		public List<IDictionary<string, string>> Hits { get; } = new List<IDictionary<string, string>>();

		public void SetAppVersion(string version) => AppVersion = version;
		public void SetAppName(string name) => AppName = name;

		/// <summary>
		/// Unlike Google Analytics, which queues the hit for dispatch to its servers, this only
		/// appends it to Hits.
		/// </summary>
		public void Send(IDictionary<string, string> hit)
		{
			lock (Hits)
			{
				Hits.Add(hit);
			}
		}
	}

	public static class HitBuilders
	{
		public class EventBuilder
		{
			readonly Dictionary<string, string> hit = new Dictionary<string, string> { { "&t", "event" } };

			public EventBuilder SetCategory(string category) { hit["&ec"] = category; return this; }
			public EventBuilder SetAction(string action) { hit["&ea"] = action; return this; }
			public EventBuilder SetLabel(string label) { hit["&el"] = label; return this; }
			public IDictionary<string, string> Build() => new Dictionary<string, string>(hit);
		}
	}
}

namespace Stripe
{
	public enum CardType
	{
		Unknown,
		Visa,
		MasterCard,
		AmericanExpress,
		Discover,
	}

	public class Card
	{
		public string Number { get; set; }
		public int ExpiryMonth { get; set; }
		public int ExpiryYear { get; set; }
		public string CVC { get; set; }

		string Digits => new string((Number ?? "").Where(char.IsDigit).ToArray());

		public CardType Type
		{
			get
			{
				var digits = Digits;
				if (digits.StartsWith("4")) return CardType.Visa;
				if (digits.StartsWith("34") || digits.StartsWith("37")) return CardType.AmericanExpress;
				if (digits.Length >= 2 && digits[0] == '5' && digits[1] >= '1' && digits[1] <= '5') return CardType.MasterCard;
				if (digits.StartsWith("6011") || digits.StartsWith("65")) return CardType.Discover;
				return CardType.Unknown;
			}
		}

		/// <summary>Luhn checksum over 13 to 19 digits (15 for American Express).</summary>
		public bool IsNumberValid
		{
			get
			{
				var digits = Digits;
				if (digits.Length < 13 || digits.Length > 19 || (Type == CardType.AmericanExpress && digits.Length != 15))
				{
					return false;
				}
				var sum = 0;
				for (var i = 0; i < digits.Length; i++)
				{
					var digit = digits[digits.Length - 1 - i] - '0';
					if (i % 2 == 1)
					{
						digit = digit * 2 > 9 ? digit * 2 - 9 : digit * 2;
					}
					sum += digit;
				}
				return sum % 10 == 0;
			}
		}

		public bool IsValidExpiryMonth => ExpiryMonth >= 1 && ExpiryMonth <= 12;

		public bool IsValidExpiryYear => ExpiryYear >= DateTime.UtcNow.Year && (ExpiryYear > DateTime.UtcNow.Year || ExpiryMonth >= DateTime.UtcNow.Month);

		public bool IsValidCvc => (CVC ?? "").All(char.IsDigit) && (CVC ?? "").Length == (Type == CardType.AmericanExpress ? 4 : 3);

		public bool IsValid => IsNumberValid && IsValidExpiryMonth && IsValidExpiryYear && IsValidCvc;
	}

	public class Token
	{
		public string Id { get; set; }
		public Card Card { get; set; }
	}

	public static class StripeClient
	{
		public static string DefaultPublishableKey { get; set; }

		/// <summary>Set only by a test's own call: the token the next valid card gets, as Stripe would
		/// issue it for the app's key. Billing here answers unpaid otherwise.</summary>
		public static string TokenForNextCard { get; set; }

		/// <summary>
		/// No request reaches Stripe here: a decline comes back as an already faulted task, and the
		/// token a test sets is handed out once and then cleared.
		/// </summary>
		public static Task<Token> CreateToken(Card card)
		{
			if (!card.IsValid || TokenForNextCard == null)
			{
				return Task.FromException<Token>(new InvalidOperationException("Your card was declined."));
			}
			var token = new Token { Id = TokenForNextCard, Card = card };
			TokenForNextCard = null;
			return Task.FromResult(token);
		}
	}
}
