/*
 * Setters store the header, description and modal flag and mark a redraw, and showDialog only
 * raises a flag. Update applies the pending values on its next run: it shows or hides the box, and
 * hides the close button for modal dialogs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericAlertScreen : MonoBehaviour
{
	private bool show = false;
	private bool visible = false;

	private string header;
	private string description;
	private bool isModal;

	private bool redraw = false;

	public Text headerTextBox;
	public Text descriptionTextBox;

	public GameObject modalDialogBox;

	public GameObject closeButton;

	/// <summary>
	/// Also redraws when the dialog should show but its box is inactive, so showDialog takes effect
	/// on the next frame.
	/// </summary>
	public void Update () 
	{
		if(redraw || (show && !modalDialogBox.activeInHierarchy))
		{
			if(null != header)
			{
				headerTextBox.text = header;
			}
			if(null != description)
			{
				descriptionTextBox.text = description;
			}
			closeButton.SetActive (!isModal);
			modalDialogBox.SetActive (show);
			redraw = false;
		}
	}

	public void onOkClicked()
	{
		// Modal dialogs ignore OK. Otherwise this object is deactivated as well, which stops
		// Update until something reactivates it.
		if(!isModal)
		{
			show = false;
			gameObject.SetActive (show);
			modalDialogBox.SetActive(show);
		}
	}

	public void setHeader(object value)
	{
		redraw = true;
		// The argument must be a string or null, or the cast throws.
		header = (string)value;
	}

	public void setDescription(string value)
	{
		redraw = true;
		description = value;
	}

	public void setModal(bool value)
	{
		redraw = true;
		isModal = value;
	}

	public void showDialog()
	{
		show = true;
	}
}
