// Stand-in for the studio's MTUnity library: MTUnity.GoogleAPI.GDocAccessGrant and GoogleParams,
// the Google sign-in that gives an OAuth refresh token for reading the config spreadsheet. This
// stand-in signs in to nothing: it logs the consent address a user would open with these
// parameters, says that no sign-in is possible here, and gives no token (null).
using System;
using UnityEngine;

namespace MTUnity.GoogleAPI {
	public class GoogleParams {
		public string clientId;
		public string clientSecret;
		public string scope;
		public string redirectUri;
	}

	public static class GDocAccessGrant {
		public static string GetRefreshToken (GoogleParams param) {
			string url = "https://accounts.google.com/o/oauth2/auth?response_type=code&access_type=offline"
				+ "&client_id=" + Uri.EscapeDataString(param.clientId ?? "")
				+ "&redirect_uri=" + Uri.EscapeDataString(param.redirectUri ?? "")
				+ "&scope=" + Uri.EscapeDataString(param.scope ?? "");
			Debug.Log("GDocAccessGrant\tsign-in page for client " + param.clientId + ": " + url);
			Debug.Log("GDocAccessGrant\tno Google sign-in in this build (stand-in): no refresh token");
			return null;
		}
	}
}
