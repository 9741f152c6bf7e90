/*
 * Base for per-network mediation settings: a string-to-string dictionary plus the builder class
 * names each platform supplies.
 */
namespace GoogleMobileAds.Api.Mediation {
	using System.Collections.Generic;

	public abstract class MediationExtras {
		public MediationExtras() {
			Extras = new Dictionary<string, string>();
		}

		public abstract string AndroidMediationExtraBuilderClassName { get; }

		public abstract string IOSMediationExtraBuilderClassName { get; }

		public Dictionary<string, string> Extras { get; protected set; }
	}
}
