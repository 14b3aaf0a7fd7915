/*
 * Animates a chicken's wings and feet while it dashes. Start climbs the parents to find
 * ChickenLogic and a ChickenControl, stores the feet's rest pose and sets the feet to the curve
 * pose at phase 0.25. In Update, a dash from the control opens a half-second effect window if none
 * is running. Inside the window the wings follow the lay-egg wing curve and the feet cycle through
 * swing and scale curves, scaled by speed. After the window, the wings ease back to the curve's
 * start over one second and the feet return to the 0.25 pose, then the effect stops.
 */
using UnityEngine;

public class DashWingFlap : MonoBehaviour {

    float dashEndTime;
    bool doEffect;
    ChickenLogic logic;
    ChickenControl ctrl;

    float dashDuration = .5f;

    public Transform foot1;
    public Transform foot2;
    public float foot1MinRot;
    public float foot1MaxRot;
    public float foot2MinRot;
    public float foot2MaxRot;
    Vector3 foot1Pos;
    Vector3 foot2Pos;
    Vector3 foot1Scl;
    Vector3 foot2Scl;

    public AnimationCurve footTravel;
    public AnimationCurve footScale;
    public AnimationCurve footSwing;
    Rigidbody2D r;

    // Use this for initialization
    void Start ()
    {
        // Get logic from parents. Test also ctrl.
        Transform current = transform;
        // The loop stops at the first ancestor with ChickenLogic. ctrl is overwritten on each
        // step, so the one kept comes from the children of that same ancestor, or of the root if
        // none matched.
        while (logic == null && current != null)
        {
            logic = current.GetComponent<ChickenLogic>();
            ctrl = current.GetComponentInChildren<ChickenControl>();
            current = current.parent;
        }
        if (logic == null)
        {
            Debug.LogError("DashWingFlap couldn't find ChickenLogic.");
        }
        if (ctrl == null)
        {
            Debug.LogError("DashWingFlap couldn't find ChickenControl.");
        }

        // Rest values are stored once so later lerps offset from them rather than building on the
        // previous frame.
        foot1Pos = foot1.localPosition;
        foot1Scl = foot1.localScale;
        foot2Pos = foot2.localPosition;
        foot2Scl = foot2.localScale;

        // Phase 0.25 is the idle pose; the transition branch in Update uses the same value, so the
        // feet end where they started.
        float timeOffset = 0.25f;
        float rot1 = Mathf.Lerp(foot1MinRot, foot1MaxRot, footSwing.Evaluate(timeOffset));
        float rot2 = Mathf.Lerp(foot2MinRot, foot2MaxRot, footSwing.Evaluate(timeOffset));

        foot1.localEulerAngles = new Vector3(0.0f, 0.0f, rot1);
        foot2.localEulerAngles = new Vector3(0.0f, 0.0f, rot2);

        foot1.localPosition = Vector3.Lerp(foot1Pos, foot1Pos + Vector3.up * 0.1f, footScale.Evaluate(timeOffset));
        // Foot2 samples half a period later, so the feet alternate: at 0.25, foot1 reads
        // footScale(0.25) and foot2 reads footScale(0.75).
        foot2.localPosition = Vector3.Lerp(foot2Pos, foot2Pos + Vector3.up * 0.1f, footScale.Evaluate(timeOffset + 0.5f));

        // Scale runs at double rate, and the lerps point in opposite directions, so one foot
        // shrinks as the other grows. At 0.25, foot1 reads footScale(1.0) and foot2 reads
        // footScale(0.5).
        foot1.localScale = Vector3.Lerp(foot1Scl, Vector3.zero, footScale.Evaluate(timeOffset * 2.0f + 0.5f));
        foot2.localScale = Vector3.Lerp(Vector3.zero, foot2Scl, footScale.Evaluate(timeOffset * 2.0f));

        // Requires a Rigidbody2D on this object; its speed sizes the feet during a dash.
        r = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update ()
    {
	    // If dash and older than looptime, execute.
        if (ctrl.dash)
        {
            // A new window opens only after the previous one has ended. Holding dash therefore
            // restarts the effect every 0.5 s rather than stretching it each frame.
            if (dashEndTime < Time.time)
            {
                dashEndTime = Time.time + dashDuration;
                doEffect = true;
            }
        }

        if (doEffect)
        {
            float wingTime = Time.time;
            // Adding sin² of the time (range 0..1) warps the wing phase: at t ≈ 1.571, wingTime ≈
            // 2.571.
            wingTime += Mathf.Sin(wingTime) * Mathf.Sin(wingTime);

            // Wings
            if (dashEndTime > Time.time)
            {
                float angle = StaticSettings.SkinSettings.LayEggWingAngle.Evaluate(wingTime);
                logic.rightWing.localEulerAngles = new Vector3(0.0f, 0.0f, angle);
                logic.leftWing.localEulerAngles = new Vector3(0.0f, 0.0f, 360.0f - angle);

                // Feet
                float timeOffset = 0.25f + (Time.time - dashEndTime + dashDuration) / dashDuration;
                float rot1 = Mathf.Lerp(foot1MinRot, foot1MaxRot, footSwing.Evaluate(timeOffset));
                float rot2 = Mathf.Lerp(foot2MinRot, foot2MaxRot, footSwing.Evaluate(timeOffset));

                foot1.localEulerAngles = new Vector3(0.0f, 0.0f, rot1);
                foot2.localEulerAngles = new Vector3(0.0f, 0.0f, rot2);

                foot1.localPosition = Vector3.Lerp(foot1Pos, foot1Pos + Vector3.up * 0.1f, footScale.Evaluate(timeOffset));
                foot2.localPosition = Vector3.Lerp(foot2Pos, foot2Pos + Vector3.up * 0.1f, footScale.Evaluate(timeOffset + 0.5f));

                // Speed is clamped to 0..1 and multiplies both foot scales: a still chicken shows
                // no feet, and a speed of 1 or more shows them full size.
                float scale = Mathf.Clamp01(r.velocity.magnitude);
                foot1.localScale = Vector3.Lerp(foot1Scl * scale, Vector3.zero, footScale.Evaluate(timeOffset * 2.0f + 0.5f));
                foot2.localScale = Vector3.Lerp(Vector3.zero, foot2Scl * scale, footScale.Evaluate(timeOffset * 2.0f));
            }
            // Transition to normal state
            else
            {
                // Seconds since the window ended, capped at 1. For example, 0.3 s later the wings
                // are 30% of the way to the curve's value at time 0.
                float transitionTime = Mathf.Clamp01(Time.time - dashEndTime);

                // Wings
                float angle = Mathf.Lerp(
                    StaticSettings.SkinSettings.LayEggWingAngle.Evaluate(wingTime),
                    StaticSettings.SkinSettings.LayEggWingAngle.Evaluate(0.0f), 
                    transitionTime);
                logic.rightWing.localEulerAngles = new Vector3(0.0f, 0.0f, angle);
                logic.leftWing.localEulerAngles = new Vector3(0.0f, 0.0f, 360.0f - angle);

                // Feet
                float timeOffset = 0.25f;
                float rot1 = Mathf.Lerp(foot1MinRot, foot1MaxRot, footSwing.Evaluate(timeOffset));
                float rot2 = Mathf.Lerp(foot2MinRot, foot2MaxRot, footSwing.Evaluate(timeOffset));

                foot1.localEulerAngles = new Vector3(0.0f, 0.0f, rot1);
                foot2.localEulerAngles = new Vector3(0.0f, 0.0f, rot2);

                foot1.localPosition = Vector3.Lerp(foot1Pos, foot1Pos + Vector3.up * 0.1f, footScale.Evaluate(timeOffset));
                foot2.localPosition = Vector3.Lerp(foot2Pos, foot2Pos + Vector3.up * 0.1f, footScale.Evaluate(timeOffset + 0.5f));

                foot1.localScale = Vector3.Lerp(foot1Scl, Vector3.zero, footScale.Evaluate(timeOffset * 2.0f + 0.5f));
                foot2.localScale = Vector3.Lerp(Vector3.zero, foot2Scl, footScale.Evaluate(timeOffset * 2.0f));

                // Done
                if (transitionTime >= 1.0f)
                {
                    doEffect = false;
                }
            }
        }
    }
}
