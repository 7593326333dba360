/*
 * Tells MysteryBoxManager when the mystery box panel opens and closes. On opening,
 * MysteryBoxOpened runs first, and then the manager's animState is passed to the camera animator's
 * RewardValue parameter.
 */
using UnityEngine;
using Core;

public class MysteryBoxUI : MonoBehaviour
{
	public Animator mysteryBoxCameraAnim;

	void OnEnable()
	{
		MysteryBoxManager.Instance.MysteryBoxOpened ();
		mysteryBoxCameraAnim.SetInteger ("RewardValue", MysteryBoxManager.Instance.animState);
	}

	public void OnOkayClick()
	{
		gameObject.SetActive (false);
	}

	void OnDisable()
	{
		Debug.Log ("MysteryBoxUI:OnDisable");
		MysteryBoxManager.Instance.MysteryBoxClosed ();
	}
}
