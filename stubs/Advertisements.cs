// Stand-in for the engine's ad service: no network; an ad is ready once the service is
// initialized, and showing one is written to Engine._said.
namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public System.Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool isInitialized;
		/// <summary>What the next shown ad reports; a test may set it.</summary>
		public static ShowResult _result = ShowResult.Finished;

		public static void Initialize (string gameId) {
			isInitialized = true;
		}
		public static bool IsReady (string placementId = null) {
			return isInitialized;
		}
		public static void Show () {
			Show (null, null);
		}
		public static void Show (string placementId, ShowOptions options) {
			Engine._said.Add ("ad shown: " + (placementId ?? "interstitial"));
			if (options != null && options.resultCallback != null)
				options.resultCallback (_result);
		}
	}
}
