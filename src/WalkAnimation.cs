/*
 * Animates an egg's feet: during an intro lasting 2 to 3 seconds they grow in along a curve with
 * hatch effects and sounds, after which they swing in step with the parent rigidbody's speed while
 * a looping footstep sound follows that speed.
 */
using UnityEngine;
using System;

public class WalkAnimation : MonoBehaviour
{
	private Rigidbody2D r;

	private float travel = 0.5f;
	private float speed = 5;
	private float swing = 60;

	public GameObject hatchEffect1;
	public GameObject hatchEffect2;


	public Transform foot1;
	public Transform foot2;

	private Vector3 foot1Pos;
	private Vector3 foot2Pos;

	private float foot1Rot;
	private float foot2Rot;

	private Vector3 foot1Scale;
	private Vector3 foot2Scale;
	private Vector3 scl;
	private float phase;

	private float startAnimationOver;

	public AnimationCurve feetSpawnCurve;

	private bool foot1Hatched;
	private bool foot2Hatched;
	AudioSource stepsSource;

	void Start ()
	{
		foot1Pos = foot1.localPosition;
		foot2Pos = foot2.localPosition;

		r = transform.parent.GetComponent<Rigidbody2D>();
		foot1Rot = foot1.localEulerAngles.z;
		foot2Rot = foot2.localEulerAngles.z;

		foot1Scale = foot1.localScale;
		foot2Scale = foot2.localScale;

		startAnimationOver = Time.time + 2 + UnityEngine.Random.value;
		scl = transform.localScale;

		stepsSource = gameObject.AddComponent<AudioSource>();
		stepsSource.clip = StaticSettings.SkinSettings.GetAudioClip("egg_steps");
		stepsSource.loop = true;
	}
	void Update ()
	{
		if (startAnimationOver > Time.time)
		{
			// t starts between about -0.59 and 0 at Start and reaches 2/1.7, about 1.18, when the
			// intro ends; the second foot lags by 0.2.
			float t = (Time.time - startAnimationOver + 2) / 1.7f;
			// A curve value above 1 marks the hatch moment; the activeSelf check stops the effect
			// and sound from repeating each frame.
			if (feetSpawnCurve.Evaluate(t) > 1 && !foot1Hatched && !hatchEffect1.activeSelf)
			{
				hatchEffect1.SetActive(true);
				AudioPlayer.PlayAudio("egg_hatching_1", 1f);
			}
			if (feetSpawnCurve.Evaluate(t -0.2f) >1 && !foot2Hatched && !hatchEffect2.activeSelf)
			{
				hatchEffect2.SetActive(true);
				AudioPlayer.PlayAudio("egg_hatching_2", 1f);
			}
			foot1.localScale = foot1Scale * feetSpawnCurve.Evaluate(t);
			foot2.localScale = foot2Scale * feetSpawnCurve.Evaluate(t -0.2f);

			transform.localScale = scl * (feetSpawnCurve.Evaluate(t) * 0.3f + 0.7f);
		}
		else
		{
			var rLevel = r.velocity.magnitude * 0.3f;
			// Phase always advances at least 0.6 times speed, so the feet keep cycling at rest; at
			// velocity 2, rLevel is 0.6 and phase grows 10 radians per second.
			phase += Mathf.Max(0.6f, r.velocity.magnitude) * speed * Time.deltaTime;
			foot2.localPosition = foot2Pos + new Vector3(-Mathf.Sin(phase) * travel * 2, Mathf.Cos(phase) * travel* 0.5f, 0);
			foot1.localPosition = foot1Pos + new Vector3(-Mathf.Sin(phase) * travel* 2, Mathf.Cos(phase) * travel* 0.5f, 0);
			foot1.localScale = foot1Scale + new Vector3(0, 0.5f * Mathf.Cos(phase) * rLevel - 0.1f, 0);
			// The half-turn offset makes the two feet stretch in opposite phase.
			foot2.localScale = foot2Scale + new Vector3(0, 0.5f * Mathf.Cos(phase + Mathf.PI) * rLevel - 0.1f, 0);
			transform.localPosition = new Vector3(-Mathf.Sin(phase) * travel * 0.4f * rLevel, 0, 0);
			foot1.localEulerAngles = new Vector3(0, 0, foot1Rot + Mathf.Sin(phase  + 1) * swing * rLevel);
			foot2.localEulerAngles = new Vector3(0, 0, foot2Rot + Mathf.Sin(phase  + 1) * swing * rLevel);
			transform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(phase) * swing * rLevel);

			// rLevel 0.05 matches a speed of about 0.17; below it the steps loop stops.
			if (rLevel > 0.05f)
			{
				if (!stepsSource.isPlaying)
				{
					stepsSource.Play();
				}
				stepsSource.volume = Mathf.Lerp(stepsSource.volume, 1, 0.1f); 
			}
			else
			{
				stepsSource.Stop();
				stepsSource.volume = Mathf.Lerp(stepsSource.volume, 0, 0.3f); 
			}
		}
	}

	public bool HasStarted()
	{
		return Time.time > startAnimationOver;
	}

	private void OnDestroy()
	{
		stepsSource.Stop();
	}
}
