// Stand-in for the Facebook SDK for Unity: the sign-in service is not rebuilt. Init and the logins
// answer at once; a login gets a token only when the host has set one (FBHost), otherwise it is
// cancelled. The Graph API answers "/me" from the host's profile, and shares are recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		bool Cancelled { get; }
	}
	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { Texture2D Texture { get; } }
	public interface IShareResult : IResult { string PostId { get; } }
	public interface IAppInviteResult : IResult { }

	sealed class Result : ILoginResult, IGraphResult, IShareResult, IAppInviteResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
		public bool Cancelled { get; set; }
		public Texture2D Texture { get; set; }
		public string PostId => ResultDictionary.TryGetValue("post_id", out var v) ? v as string : null;
		internal static Result Cancel() => new Result { Cancelled = true, ResultDictionary = new Dictionary<string, object> { ["cancelled"] = true } };
	}

	public class AccessToken
	{
		internal AccessToken(string token, string userId, IEnumerable<string> permissions)
		{
			TokenString = token;
			UserId = userId;
			Permissions = permissions.Distinct().ToList();
			ExpirationTime = DateTime.Now + FBHost.tokenLifetime;
		}
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string TokenString { get; }
		internal string UserId { get; }
		public IEnumerable<string> Permissions { get; }
		public DateTime ExpirationTime { get; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.ExpirationTime > DateTime.Now;

		static void CheckInit() { if (!IsInitialized) throw new NullReferenceException("Facebook object is not yet loaded.  Did you call FB.Init()?"); }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			if (IsInitialized) { Debug.LogWarning("FB.Init() has already been called.  You only need to call this once and only once."); return; }
			IsInitialized = true;
			onInitComplete?.Invoke();
		}
		internal static void Reset() { IsInitialized = false; AccessToken.CurrentAccessToken = null; }

		/// <summary>
		/// Nothing is sent here, unlike the SDK, which logs an app activation event with Facebook;
		/// the call only raises FBHost.activations.
		/// </summary>
		public static void ActivateApp() { CheckInit(); FBHost.activations++; }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => LogIn(permissions, callback);
		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => LogIn(permissions, callback);
		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			CheckInit();
			Result result;
			if (string.IsNullOrEmpty(FBHost.accessToken)) result = Result.Cancel();
			else
			{
				// A second login of the same user adds to what was granted before.
				var old = AccessToken.CurrentAccessToken;
				// Every permission asked for is granted, unlike the SDK's login dialog, where the
				// user may decline some of them.
				var granted = (old != null && old.UserId == FBHost.userId ? old.Permissions : new string[0]).Concat(permissions ?? new string[0]);
				var token = AccessToken.CurrentAccessToken = new AccessToken(FBHost.accessToken, FBHost.userId, granted);
				result = new Result { ResultDictionary = new Dictionary<string, object> { ["access_token"] = token.TokenString, ["user_id"] = token.UserId, ["permissions"] = string.Join(",", token.Permissions) } };
			}
			callback?.Invoke(result);
		}

		public static void LogOut() { CheckInit(); AccessToken.CurrentAccessToken = null; }

		/// <summary>"/me?fields=a,b" gives those fields of the host's profile that are set, and "id";
		/// "/me/picture?width=w&amp;height=h" gives the host's picture, or a blank one of that size.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			CheckInit();
			var result = new Result();
			string path = query.Split('?')[0].Trim('/');
			var args = query.Contains('?') ? query.Substring(query.IndexOf('?') + 1).Split('&').Select(a => a.Split('=')).ToDictionary(a => a[0], a => a.Length > 1 ? Uri.UnescapeDataString(a[1]) : "") : new Dictionary<string, string>();
			if (!IsLoggedIn) result.Error = "(#104) An access token is required to request this resource.";
			else if (path == "me")
			{
				result.ResultDictionary["id"] = FBHost.userId;
				var fields = args.TryGetValue("fields", out var f) ? f.Split(',') : new[] { "name" };
				foreach (var field in fields) if (FBHost.profile.TryGetValue(field, out var v)) result.ResultDictionary[field] = v;
			}
			else if (path == "me/picture")
			{
				int width = args.TryGetValue("width", out var w) ? int.Parse(w) : 50, height = args.TryGetValue("height", out var h) ? int.Parse(h) : 50;
				result.Texture = FBHost.picture ?? new Texture2D(width, height);
			}
			else result.Error = "(#803) Some of the aliases you requested do not exist: " + path;
			callback?.Invoke(result);
		}

		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			// No share dialog opens, unlike the SDK, so a logged-in call always succeeds and the
			// user cannot cancel it.
			CheckInit();
			var result = Share(new Dictionary<string, object> { ["toId"] = toId, ["link"] = link, ["linkName"] = linkName, ["linkCaption"] = linkCaption, ["linkDescription"] = linkDescription, ["picture"] = picture, ["mediaSource"] = mediaSource });
			if (!result.Cancelled) result.ResultDictionary["post_id"] = FBHost.userId + "_" + FBHost.shared.Count;
			callback?.Invoke(result);
		}
		static Result Share(Dictionary<string, object> given)
		{
			if (!IsLoggedIn) return Result.Cancel();
			FBHost.shared.Add(given);
			return new Result();
		}

		public static class Mobile
		{
			/// <summary>A new token from the host's current one, keeping the permissions granted.</summary>
			public static void RefreshCurrentAccessToken()
			{
				CheckInit();
				var old = AccessToken.CurrentAccessToken;
				if (old == null || string.IsNullOrEmpty(FBHost.accessToken)) { Debug.LogError("Facebook: no access token to refresh"); return; }
				AccessToken.CurrentAccessToken = new AccessToken(FBHost.accessToken, old.UserId, old.Permissions);
			}

			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				CheckInit();
				var result = Share(new Dictionary<string, object> { ["appLinkUrl"] = appLinkUrl, ["previewImageUrl"] = previewImageUrl });
				if (!result.Cancelled) result.ResultDictionary["didComplete"] = true;
				callback?.Invoke(result);
			}
		}
	}

	/// <summary>The host side: the signed-in Facebook user, if any, and what was shared.</summary>
	public static class FBHost
	{
		/// <summary>The token a login gets; while null every login is cancelled.</summary>
		public static string accessToken;
		public static string userId;
		public static TimeSpan tokenLifetime = TimeSpan.FromDays(60);
		/// <summary>The user's Graph fields, e.g. "name", "first_name", "last_name", "email".</summary>
		public static readonly Dictionary<string, string> profile = new Dictionary<string, string>();
		public static Texture2D picture;
		/// <summary>What each FeedShare and AppInvite was given, by parameter name.</summary>
		public static readonly List<Dictionary<string, object>> shared = new List<Dictionary<string, object>>();
		public static int activations;

		public static void Reset()
		{
			FB.Reset();
			accessToken = userId = null;
			tokenLifetime = TimeSpan.FromDays(60);
			profile.Clear();
			picture = null;
			shared.Clear();
			activations = 0;
		}
	}
}
