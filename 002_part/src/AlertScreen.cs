/*
 * Fails fast in Awake if the panel, caption, message or close button is unassigned; OnCloseClicked
 * only hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertScreen : MonoBehaviour
{
	public GameObject alertScreen;

	public Text caption;

	public Text message;

	public Button closeButton;

	/// <summary>
	/// Throws on the first missing reference, so the fields after it go unchecked until that one is
	/// set.
	/// </summary>
	void Awake()
	{
		if(null == alertScreen)
		{
			throw new System.NullReferenceException("AlertScreen:alertScreen");
		}
		if(null == caption)
		{
			throw new System.NullReferenceException ("AlertScreen:alertScreenText");
		}
		if(null == message)
		{
			throw new System.NullReferenceException ("AlertScreen:alertScreenText");
		}
		if(null == closeButton)
		{
			throw new System.NullReferenceException ("AlertScreen:alertScreenCloseButton");
		}
	}

	public void OnCloseClicked()
	{
		alertScreen.SetActive (false);
	}
}
