/// <summary>
/// The price of a character, vehicle or helmet in coins and hearts.
/// </summary>
public class Cost {

	private long coins;
	private int hearts;

	public Cost(long coins, int hearts) {
		this.coins = coins;
		this.hearts = hearts;
	}

	public long Coins {
		get { return coins; }
	}

	public int Hearts {
		get { return hearts; }
	}
}
