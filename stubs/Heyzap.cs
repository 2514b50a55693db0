// Stand-in for the Heyzap ad SDK (namespace Heyzap). There is no ad network here: Fetch makes one ad
// available and tells the listener "available"; Show plays an available ad at once through the listener
// and uses it up, and with none available tells "failed".
using System;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;
		public static string PublisherId { get; private set; }

		public static void Start (string publisherId, int options) { PublisherId = publisherId; }

		internal static void Reset ()
		{
			PublisherId = null;
			HZInterstitialAd.Slot.Reset ();
			HZIncentivizedAd.Slot.Reset ();
		}
	}

	/// <summary>One kind of ad: the app's listener, whether an ad is fetched, and how many were shown.</summary>
	public class AdSlot
	{
		readonly bool incentivized;
		public Action<string, string> Listener;
		public bool Available;
		public int Shown;

		internal AdSlot (bool incentivized) { this.incentivized = incentivized; }

		internal void Reset ()
		{
			Listener = null;
			Available = false;
			Shown = 0;
		}

		void Tell (string adState)
		{
			if (Listener != null)
				Listener (adState, "");
		}

		internal void Fetch ()
		{
			Available = true;
			Tell ("available");
		}

		internal void Show ()
		{
			if (!Available) {
				Tell ("failed");
				return;
			}
			Available = false;
			Shown++;
			Tell ("show");
			if (incentivized)
				Tell ("incentivized_result_complete");
			Tell ("hide");
		}
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener (string adState, string adTag);
		public static readonly AdSlot Slot = new AdSlot (false);

		public static void SetDisplayListener (AdDisplayListener listener) { Slot.Listener = (state, tag) => listener (state, tag); }
		public static void Fetch () { Slot.Fetch (); }
		public static void Show () { Slot.Show (); }
		public static bool IsAvailable () { return Slot.Available; }
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener (string adState, string adTag);
		public static readonly AdSlot Slot = new AdSlot (true);

		public static void SetDisplayListener (AdDisplayListener listener) { Slot.Listener = (state, tag) => listener (state, tag); }
		public static void Fetch () { Slot.Fetch (); }
		public static void Show () { Slot.Show (); }
		public static bool IsAvailable () { return Slot.Available; }
	}
}
