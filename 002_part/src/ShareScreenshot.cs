using UnityEngine;

public class ShareScreenshot : MonoBehaviour 
{
	public void shareScreenShot ()
	{
		// The file name is fixed, so each share replaces the previous capture.
		string destination = Application.persistentDataPath + "/Screenshot.png";
		if (System.IO.File.Exists(Application.persistentDataPath + "/Screenshot.png")) {
			System.IO.File.Delete(Application.persistentDataPath + "/Screenshot.png");
		}
		int width = Screen.width;
		int height = Screen.height;
		// RGB24 has no alpha channel. ReadPixels copies the full screen rectangle from the active
		// render target into the texture.
		Texture2D texture2D = new Texture2D(width, height, TextureFormat.RGB24, false);
		texture2D.ReadPixels(new Rect(0f, 0f, (float)width, (float)height), 0, 0);
		texture2D.Apply();
		byte[] array = texture2D.EncodeToPNG();
		Object.Destroy(texture2D);
		System.IO.File.WriteAllBytes(Application.persistentDataPath + "/Screenshot.png", array);
		texture2D.Apply();
		byte[] array2 = texture2D.EncodeToPNG();
		MonoBehaviour.print("Screenshot Button Pressed");
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject androidJavaObject = new AndroidJavaObject("android.content.Intent", new object[0]);
		androidJavaObject.Call<AndroidJavaObject>("setAction", new object[]
		{
			androidJavaClass.GetStatic<string>("ACTION_SEND")
		});
		androidJavaObject.Call<AndroidJavaObject>("setType", new object[]
		{
			"image/*"
		});
		AndroidJavaClass androidJavaClass2 = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject androidJavaObject2 = new AndroidJavaObject("java.io.File", new object[]
		{
			destination
		});
		AndroidJavaObject androidJavaObject3 = androidJavaClass2.CallStatic<AndroidJavaObject>("fromFile", new object[]
		{
			androidJavaObject2
		});
		// The image is attached as EXTRA_STREAM only if the file exists; otherwise the share opens
		// without an attachment.
		bool flag = androidJavaObject2.Call<bool>("exists", new object[0]);
		if (flag)
		{
			androidJavaObject.Call<AndroidJavaObject>("putExtra", new object[]
			{
				androidJavaClass.GetStatic<string>("EXTRA_STREAM"),
				androidJavaObject3
			});
		}
		
		AndroidJavaClass androidJavaClass3 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidJavaObject4 = androidJavaClass3.GetStatic<AndroidJavaObject>("currentActivity");
		androidJavaObject4.Call("startActivity", new object[]
		{
			androidJavaObject
		});
	}

}
