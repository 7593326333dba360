namespace Core.Missions
{
	/// <summary>
	/// A named mission reward; Grant runs what the reward gives.
	/// </summary>
	public class Reward
	{
		public delegate void GrantAction();

		public Reward(string description, GrantAction grant)
		{
			this.description = description;
			this.grant = grant;
		}

		public string Description
		{
			get { return description; }
		}

		public void Grant()
		{
			grant();
		}

		private string description;
		private GrantAction grant;
	}
}
