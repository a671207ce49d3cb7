// Stand-in for Facebook.Unity.FB (Facebook SDK for Unity 7.x): Init succeeds; with no Facebook app every share or invite comes back cancelled.
using System;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			// This completes at once and ignores onHideUnity and authResponse; the real SDK
			// initializes asynchronously and calls onInitComplete later.
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			CheckInitialized();
			if (callback != null)
			{
				callback(new CancelledResult());
			}
		}

		static void CheckInitialized()
		{
			if (!IsInitialized)
			{
				throw new InvalidOperationException("Facebook object is not yet loaded.  Did you call FB.Init()?");
			}
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				CheckInitialized();
				if (callback != null)
				{
					callback(new CancelledResult());
				}
			}
		}
	}
}
