using UnityEngine;

public partial class SkyDrive
{
    /// <summary>
    /// Places one coin of the trail at local (x, y, z), turned by angle degrees. A free coin is
    /// taken from the pool, which grows by one from the coin prefab when none is free.
    /// </summary>
    private void fillCoin(float x, float y, float z, int angle)
    {
        GameObject coin = Core.Singleton<PowerUpManager>.Instance.coinPoolX.Find(c => !c.activeInHierarchy);
        if(null == coin)
        {
            coin = (GameObject)Instantiate(Resources.Load("Prefabs/ArkCell"));
            Core.Singleton<PowerUpManager>.Instance.coinPoolX.Add(coin);
        }
        coin.transform.parent = transform;
        coin.transform.localPosition = new Vector3(x, y, z);
        coin.transform.localEulerAngles = new Vector3(0, angle, 0);
        coin.SetActive(true);
    }
}
