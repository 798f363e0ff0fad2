/*
 * An abstract base that starts with an empty string-to-string Extras dictionary and requires
 * Android and iOS builder class names.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Api.Mediation {
    public abstract class MediationExtras {
        public MediationExtras() {
            Extras = new Dictionary<string, string>();
        }

        public abstract string AndroidMediationExtraBuilderClassName { get; }
        public abstract string IOSMediationExtraBuilderClassName { get; }
        public Dictionary<string, string> Extras { get; protected set; }
    }
}
