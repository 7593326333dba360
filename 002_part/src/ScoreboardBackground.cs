/*
 * Moves this leaderboard vertically against a scrolling background image. While the image has
 * risen more than 95 units above its starting y, it is offset opposite to the image; otherwise it
 * is pinned at a fixed y.
 */
using UnityEngine;

public class ScoreboardBackground : MonoBehaviour {
	public GameObject scrollImage;
	private float backgroundPositionY ;
	private float leaderBoardPositionY ;
	private float diffY;
	private float initialDiffY;
	private Vector3 modifiedPosition ;
	private float initialBackgroundPositionY ;
	// Use this for initialization
	void Start () {
	
		initialBackgroundPositionY = scrollImage.GetComponent<RectTransform> ().anchoredPosition.y;
		// Captured once, so later frames measure against this starting y rather than the current
		// one.
		leaderBoardPositionY = this.gameObject.GetComponent <RectTransform> ().anchoredPosition.y;
		initialDiffY = backgroundPositionY - leaderBoardPositionY;
	}
	
	// Update is called once per frame
	void Update () {
		backgroundPositionY = scrollImage.GetComponent<RectTransform> ().anchoredPosition.y;
		diffY = backgroundPositionY - leaderBoardPositionY;

		if (backgroundPositionY - initialBackgroundPositionY > 95) 
		{
			// Places this object at its start y minus the image's y, with x forced to 0. For
			// example, with a start y of 10 and the image at 120, after rising from 0, the y
			// becomes -110.
			modifiedPosition = new Vector3 (0, -backgroundPositionY + leaderBoardPositionY, 0);
			this.gameObject.GetComponent <RectTransform> ().anchoredPosition = modifiedPosition;
		}
		else{
			this.gameObject.GetComponent <RectTransform> ().anchoredPosition = new Vector3 (0, -38.505f, 0);
		}
	
	}
}
