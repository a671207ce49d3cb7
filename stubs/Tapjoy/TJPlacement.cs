// Stand-in for TapjoyUnity.TJPlacement (Tapjoy Unity SDK): with no ad server every placement has no content.
namespace TapjoyUnity
{
	public class TJPlacement
	{
		public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
		public delegate void OnContentReadyHandler(TJPlacement placement);
		public delegate void OnContentShowHandler(TJPlacement placement);
		public delegate void OnVideoCompleteHandler(TJPlacement placement);

		public static event OnRequestFailureHandler OnRequestFailure;
		public static event OnContentReadyHandler OnContentReady;
		public static event OnContentShowHandler OnContentShow;
		public static event OnVideoCompleteHandler OnVideoComplete;

		readonly string placementName;

		TJPlacement(string placementName)
		{
			this.placementName = placementName;
		}

		public static TJPlacement CreatePlacement(string placementName)
		{
			return new TJPlacement(placementName);
		}

		public string GetName()
		{
			return placementName;
		}

		/// <summary>
		/// Raises OnRequestFailure at once, inside this call, and sends nothing; the SDK answers a
		/// real request later, asynchronously.
		/// </summary>
		public void RequestContent()
		{
			if (OnRequestFailure != null)
			{
				OnRequestFailure(this, Tapjoy.NotConnected);
			}
		}

		public bool IsContentAvailable()
		{
			return false;
		}

		public bool IsContentReady()
		{
			return false;
		}

		public void ShowContent()
		{
		}
	}
}
