using Core;
using Xunit;

public class LaunchTests : Play
{
	[Fact]
	public void FirstLaunchFillsTheWalletAndUnlocksTheDefaults()
	{
		Launch();

		Assert.Equal(3300, Wallet.Instance.CoinCount);
		Assert.Equal(10, Wallet.Instance.HeartCount);
		Assert.Equal(1, Wallet.Instance.HeadStartCount);
		Assert.Equal(5, Wallet.Instance.HelmetCount);
		Assert.Equal(25, MissionManager.Instance.TotalMissionCount);
		Assert.Equal(1, MissionManager.Instance.CoinMultiplier);
		Assert.Equal(0, CharacterManager.Instance.SelectedCharacter.ID);
		Assert.Equal(0, VehicleManager.Instance.SelectedVehicle.ID);
		Assert.Equal(1, HelmetManager.Instance.SelectedHelmet.ID);
		Assert.True(HelmetManager.Instance[1].IsUnlocked);
	}
}
