namespace Core {

	/// <summary>
	/// Game configuration class. Maintains strings and game config multiple other classes.
	/// </summary>
	public class Config {

		/// <summary>
		/// Placeholder IDs must be replaced per platform before ads can be served.
		/// </summary>
		public class AdManager {
			public const string unityiOSGameID = "YOUR_UNITY_IOS_GAME_ID";
			public const string unityAndroidGameID = "YOUR_UNITY_ANDROID_GAME_ID";
		}
		
	}

	
}
