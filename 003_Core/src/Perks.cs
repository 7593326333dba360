/// <summary>
/// The bonus that comes with a purchase; Grant adds each non-zero amount to the wallet.
/// </summary>
public class Perks {

	private long coins;
	private int hearts;
	private int helmets;

	public Perks(long coins, int hearts, int helmets) {
		this.coins = coins;
		this.hearts = hearts;
		this.helmets = helmets;
	}

	public int Hearts {
		get { return hearts; }
	}

	public int Helmets {
		get { return helmets; }
	}

	public void Grant() {
		if (coins > 0) {
			Wallet.Instance.CoinCount += coins;
		}
		if (hearts > 0) {
			Wallet.Instance.HeartCount += hearts;
		}
		if (helmets > 0) {
			Wallet.Instance.HelmetCount += helmets;
		}
	}
}
