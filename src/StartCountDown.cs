/*
 * Shows a scaling, fading countdown image: OnStartCountDonw sets the step count, Update ticks it
 * down every 1.5 seconds with the ready sprite, then shows the start sprite for 0.75 seconds while
 * raising OnCountDownZero, and finally hides the image; -2 means idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartCountDown : MonoBehaviour
{

	float startTime;
	bool countting;

	float durationOfOne = 1.5f;
	float durationOfLast = 0.75f;

	public Image targetImag;
	public AnimationCurve scaleCurve;
	public AnimationCurve fadeCurve;

	public Sprite readySprite;
	public Sprite startSprite;

	int activeNumber = -2;

	[Events.Listen("OnStartCountDonw")]
	public void OnStartCountDonw(object[] parameters)
	{
		activeNumber = (int) parameters[0];
		countting = true;

		// Backdating by one step makes the immediate Update advance at once: a count of 3 shows
		// ready for steps 2, 1 and 0 before the start sprite.
		startTime = Time.time - durationOfOne;
		Update();
	}

	void Start()
	{
		Events.EventManager.Initialize(this);

		targetImag.color = new Color(0, 0, 0, 0);
		transform.localScale = Vector3.one * 0.0000001f;
	}

	void Update () {
		if (activeNumber > -2)
		{

			if (Time.time >= startTime + (activeNumber == -1 ? durationOfLast : durationOfOne))
			{
				activeNumber--;
				startTime = Time.time;
				if (activeNumber == -1)
				{
					Events.EventManager.Trigger("OnCountDownZero");
					targetImag.sprite = startSprite;
					targetImag.SetNativeSize();
				}
				else
				{
					targetImag.sprite = readySprite;
					targetImag.SetNativeSize();
				}
			}
			if (activeNumber != -2)
			{
				float t = (Time.time - startTime) / (activeNumber == -1 ? durationOfLast : durationOfOne);
				transform.localScale = Vector3.one * scaleCurve.Evaluate(t);
				targetImag.color = new Color(0.2f, 0.2f, 0.2f, fadeCurve.Evaluate(t));
			}
			else
			{
				targetImag.color = new Color(0, 0, 0, 0);
				transform.localScale = Vector3.one * 0.0000001f;
			}
		}
	}
}
