// Stand-in for the result interfaces of the Facebook SDK for Unity 7.x (Facebook.Unity) and the cancelled answer the stand-in gives.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface IShareResult : IResult { }

	public interface IAppInviteResult : IResult { }

	public interface IAppRequestResult : IResult
	{
		IEnumerable<string> To { get; }
	}

	class CancelledResult : IShareResult, IAppInviteResult
	{
		public string Error { get { return null; } }
		public string RawResult { get { return "{\"cancelled\":true}"; } }
		public bool Cancelled { get { return true; } }
	}
}
