/*
 * Requests a Google refresh token through GDocAccessGrant, passing OAuth client parameters and a
 * scope that covers the spreadsheet and docs feeds.
 */
using MTUnity.GoogleAPI;

public class GoogleAuth {

	public static void Main (string[] args) {
		GDocAccessGrant.GetRefreshToken(new GoogleParams{
			clientId = "YOUR_CLIENT_ID.apps.googleusercontent.com"
			,clientSecret = "YOUR_CLIENT_SECRET"
			,scope = "https://spreadsheets.google.com/feeds https://docs.google.com/feeds"
			,redirectUri = "urn:ietf:wg:oauth:2.0:oob"
		});
	}
}
