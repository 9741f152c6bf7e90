/*
 * Event data for a reward, carrying its type and amount.
 */
namespace GoogleMobileAds.Api {
	using System;

	public class Reward : EventArgs {
		public string Type { get; set; }

		public double Amount { get; set; }
	}
}
