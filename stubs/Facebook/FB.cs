// Stands in for the Facebook sign-in: nobody is logged in unless a test's own call to
// LogInForTests logs in; LogOut logs out.
namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsLoggedIn { get; private set; }

		static FB()
		{
			UnityEngine.Engine.OnReset += () => IsLoggedIn = false;
		}

		/// <summary>The stand-in's own: a test logs a player in.</summary>
		public static void LogInForTests()
		{
			IsLoggedIn = true;
		}

		public static void LogOut()
		{
			IsLoggedIn = false;
		}
	}
}
