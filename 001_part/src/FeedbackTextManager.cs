/*
 * Shows short on-screen reactions to gameplay events. Each event method draws a random language
 * bucket, then a random phrase from that bucket. It passes the phrase to feedbackTextAnimation,
 * which activates the shared text object, sets its text, and sets the animator's State integer: 1
 * for start and level messages, 2 for in-run events. The text is hidden by the destroyFeedbackText
 * coroutine, which only runs when a caller starts it with StartCoroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

[Serializable]
#pragma warning disable
public class FeedbackTextManager : MonoBehaviour
{
	// Public members
	public GameObject feedbackText;

	// Text arrays
	public String[] stumbleFeedbackText_English = new String[]{
										"Ouch!",
										"That hurt!",
										"Owwww!",
										"Argh!",
										"Not again!",
										"Oops!",
										"Close One!",
										"Steady!",
										"Whoa! Easy!"
									};
	public String[] stumbleFeedbackText_Hindi = new String[]{
											"Dhathh!",
											"Ahh!",
											"Oi Ma!",
											"Lagi!",
											"Sambal ke!",
											"Bach gaya!",
											"Maroonga kya?",
											"Oh teri!",
									};

	public String[] stumbleFeedbackText_Marathi = new String[]{
												"Aata majhi satakli!",
								};


	public String[] rampJumpFeedbackText_English = new String[]{
										"Daredevil!",
										"Awesome!",
										"Yahoo!",
										"Woo-hoo!",
										"Evil Knievel!",
										"I Can fly!",
										"Catch me now!",
										"Who da Man!"
		};
	public String[] rampJumpFeedbackText_Hindi = new String[]{
											"Khatron ke Khiladi!",
											"Ab pakdo!",
											"Waah!",
										};
	public String[] rampJumpFeedbackText_Marathi = new String[]{
												"Kadak!",
												"Vaadhveev!",
												"Jhakaas!",
												"Lai Bhari!",
												"Faadu!"
									};


	public String[] comboUnderFlyover_English = new String[]{
										"Lovely!",
										"Amazing!",
										"Incredible!",
										"Too good!",
										"Divine!",
										"Heavenly!",
										"Way to go!"

									};
	public String[] comboUnderFlyover_Hindi = new String[]{
											"Sahi!",
											"Kya baat hai!",
											"Ati Sundar!",
											"Lajawaab!",
											"Bemisaal!"
									};
	public String[] comboUnderFlyover_Marathi = new String[]{
												"Ashakya!",
												"Hawa!",
												"Atrangi!",
												"Ek-Number!",
												"Kamaal!"
									};


	public String[] slideUnderCopText_English = new String[]{
										"Oii!",
										"Stop!",
										"You're Crazy!",
										"Slow Down",
										"Watch it!",
										"You Again!",
										"OMG!"
									};
	/// <summary>
	/// The Hindi cop lines come in two wordings, and slideUnderCopText chooses between them by the
	/// selected character's ID.
	/// </summary>
	public String[] slideUnderCopText_Hindi_Male = new String[]{
											"Arey Pagal!",
											"Pitega!",
											"Girega!",
											"Hero hai kya?!"
									};
	public String[] slideUnderCopText_Hindi_Female = new String[]{
														"Arey Pagli!",
														"Pitegi!",
														"Giregi!",
														"Heroine hai kya?!"
									};

	public String[] slideUnderCopText_Marathi = new String[]{
												"Awaara!",
												"Tapori!",
												"Maajkhori!",
												"Aila!",
												"Haila!",
												"Shana hai kya!",
												"Arey deva!",
												"Nalayak!"
									};


	public String[] levelFeedbackText_English = new String[]{
										"Great Start",
										"You're good!",
										"Amazing Run!",
										"Unstoppable",
										"You're on Fire!"
									};
	public String[] levelFeedbackText_Hindi = new String[]{
											"Lage raho!",
											"Badiya!",
											"Talent hai bhai!",
											"Digital Khiladi!",
											"Heropanti!",
											"Aag laga diya!"
									};
	/// <summary>
	/// Per-character opening lines, chosen by character IDs 0 to 4 in LevelBeginningFeedbackText.
	/// </summary>
	public string[] luckyFeedbackText = new string[] { "Chak de patte!!", "Burraahhh!", "Bole so nihal!", "Balle! Balle!" };
	public string[] tinaFeedbackText = new string[] { "Yippeee!", "Hot and fast!", "Too pretty to crash!" };
	public string[] rajFeedbackText = new string[] { "Too cool for school!", "Lo mein aa gaya!", "Bikes before babes!", "Bachna Haseeno!" };
	public string[] nehaFeedbackText = new string[] { "Smartest rider in town!", "I won't lose to Tina", "Ride fast, Reach soon!" };
	public string[] bat_manFeedbackText = new string[] { "Game on!", "Beat my score!", "Sabse bada khiladi!" };

	/// <summary>
	/// One text object serves every message, so a new message overwrites any text still on screen.
	/// </summary>
	public virtual void feedbackTextAnimation(string runtimeText, int animState)
	{
		feedbackText.SetActive(true);
		((Text)feedbackText.GetComponent(typeof(Text))).text = runtimeText;
		((Animator)feedbackText.GetComponent(typeof(Animator))).SetInteger("State", animState);
			}

	/// <summary>
	/// WaitForSeconds counts scaled time, so the text stays up while Time.timeScale is 0.
	/// </summary>
	public virtual IEnumerator destroyFeedbackText()
	{
		yield return new WaitForSeconds(1f);

		feedbackText.SetActive(false);
	}

	/// <summary>
	/// An ID outside 0 to 4 matches no case, and no text is shown.
	/// </summary>
	public virtual void LevelBeginningFeedbackText(int characterID)
	{
		Int32 feedbackRandIndex = 0;

		switch (characterID)
		{
			case 0:
				feedbackRandIndex = UnityEngine.Random.Range(0, luckyFeedbackText.Length);
				feedbackTextAnimation(luckyFeedbackText[feedbackRandIndex], 1);
				break;
			case 1:
				feedbackRandIndex = UnityEngine.Random.Range(0, tinaFeedbackText.Length);
				feedbackTextAnimation(tinaFeedbackText[feedbackRandIndex], 1);
				break;
			case 2:
				feedbackRandIndex = UnityEngine.Random.Range(0, rajFeedbackText.Length);
				feedbackTextAnimation(rajFeedbackText[feedbackRandIndex], 1);
				break;
			case 3:
				feedbackRandIndex = UnityEngine.Random.Range(0, nehaFeedbackText.Length);
				feedbackTextAnimation(nehaFeedbackText[feedbackRandIndex], 1);
				break;
			case 4:
				feedbackRandIndex = UnityEngine.Random.Range(0, bat_manFeedbackText.Length);
				feedbackTextAnimation(bat_manFeedbackText[feedbackRandIndex], 1);
				break;
		}
	}

	/// <summary>
	/// level indexes the level arrays directly, so it must fall within the chosen array; the
	/// English array has five entries, 0 to 4.
	/// </summary>
	public virtual void LevelFeedbackText(int level)
	{
		Int32 feedbackRandIndex = UnityEngine.Random.Range(0, 1);

		switch(feedbackRandIndex)
		{
			case 0: feedbackTextAnimation(levelFeedbackText_English[level], 1);
				break;
			case 1: feedbackTextAnimation(levelFeedbackText_Hindi[level], 1);
				break;
		}
	}

	public virtual void stumbleFeedbackText()
	{
		Int32 feedbackRandIndex = UnityEngine.Random.Range(0, 2);

		Int32 feedbackRandPhrase = 0;

		switch(feedbackRandIndex)
		{
			case 0:

				// Range(0, Length) covers every entry; for the nine English stumble lines it draws
				// 0 to 8.
				feedbackRandPhrase = UnityEngine.Random.Range(0, this.stumbleFeedbackText_English.Length);
				feedbackTextAnimation(stumbleFeedbackText_English[feedbackRandPhrase], 2);
				break;
			case 1:

				feedbackRandPhrase = UnityEngine.Random.Range(0, this.stumbleFeedbackText_Hindi.Length);
				feedbackTextAnimation(stumbleFeedbackText_Hindi[feedbackRandPhrase], 2);
				break;
			case 2:

				feedbackTextAnimation(stumbleFeedbackText_Marathi[0], 2);
				break;
		}
	}

	/// <summary>
	/// Uses the same bucket-then-phrase pattern as stumbleFeedbackText, drawing from the ramp jump
	/// pools.
	/// </summary>
	public virtual void rampJumpFeedbackText()
	{
		Int32 feedbackRandIndex = UnityEngine.Random.Range(0, 2);

		Int32 feedbackRandPhrase = 0;

		switch(feedbackRandIndex)
		{
			case 0:

				feedbackRandPhrase = UnityEngine.Random.Range(0, this.rampJumpFeedbackText_English.Length);
				feedbackTextAnimation(rampJumpFeedbackText_English[feedbackRandPhrase], 2);
				break;
			case 1:

				feedbackRandPhrase = UnityEngine.Random.Range(0, this.rampJumpFeedbackText_Hindi.Length);
				feedbackTextAnimation(rampJumpFeedbackText_Hindi[feedbackRandPhrase], 2);
				break;
			case 2:

				feedbackRandPhrase = UnityEngine.Random.Range(0, this.rampJumpFeedbackText_Marathi.Length);
				feedbackTextAnimation(rampJumpFeedbackText_Marathi[feedbackRandPhrase], 2);
				break;
		}
	}

	/// <summary>
	/// Uses the same pattern, drawing from the flyover combo pools.
	/// </summary>
	public virtual void comboUnderFlyoverFeedbackText()
	{
		Int32 feedbackRandIndex = UnityEngine.Random.Range(0, 2);

		Int32 feedbackRandPhrase = 0;

		switch(feedbackRandIndex)
		{
			case 0:

				feedbackRandPhrase = UnityEngine.Random.Range(0, this.comboUnderFlyover_English.Length);
				feedbackTextAnimation(comboUnderFlyover_English[feedbackRandPhrase], 2);
				break;
			case 1:

				feedbackRandPhrase = UnityEngine.Random.Range(0, this.comboUnderFlyover_Hindi.Length);
				feedbackTextAnimation(comboUnderFlyover_Hindi[feedbackRandPhrase], 2);
				break;
			case 2:

				feedbackRandPhrase = UnityEngine.Random.Range(0, this.comboUnderFlyover_Marathi.Length);
				feedbackTextAnimation(comboUnderFlyover_Marathi[feedbackRandPhrase], 2);
				break;
		}
	}

	public virtual void slideUnderCopText()
	{
		Int32 feedbackRandIndex = UnityEngine.Random.Range(0, 2);

		Int32 feedbackRandPhrase = 0;

		switch(feedbackRandIndex)
		{
			case 0:

				feedbackRandPhrase = UnityEngine.Random.Range(0, this.slideUnderCopText_English.Length);
				feedbackTextAnimation(slideUnderCopText_English[feedbackRandPhrase], 2);
				break;
			case 1:

				// Character IDs 1 and 3 get the female wording; every other ID gets the male
				// wording.
				int gender = Core.Singleton<CharacterManager>.Instance.SelectedCharacter.ID;
				if ((gender == 1) || (gender == 3))
				{
					feedbackRandPhrase = UnityEngine.Random.Range(0, this.slideUnderCopText_Hindi_Female.Length);
					feedbackTextAnimation(slideUnderCopText_Hindi_Female[feedbackRandPhrase], 2);
				}
				else
				{
					feedbackRandPhrase = UnityEngine.Random.Range(0, this.slideUnderCopText_Hindi_Male.Length);
					feedbackTextAnimation(slideUnderCopText_Hindi_Male[feedbackRandPhrase], 2);
				}
				break;
			case 2:

				feedbackRandPhrase = UnityEngine.Random.Range(0, this.slideUnderCopText_Marathi.Length);
				feedbackTextAnimation(slideUnderCopText_Marathi[feedbackRandPhrase], 2);
				break;
		}
	}
}
