/// <summary>
/// Distinguishes the two supported app-store markets, Google Play and the Amazon Appstore.
/// </summary>
public enum UniRateMarketType
{
    GooglePlay,
    AmazonAppstore,
};
