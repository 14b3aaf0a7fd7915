/*
 * Turns a chicken into a detached fly-away animation. Init strips the chicken's control,
 * head-follow and death-explosion components and zeroes its physics. It raises the sprites found
 * under this object, moves the chicken's whole hierarchy to layer 30 and schedules Fly after one
 * second. Update meanwhile shakes, scales and flaps the body from the skin's lay-egg curves, keyed
 * on time since Init. Fly then pushes head and body with constant forces and schedules destruction
 * three seconds later. Init must run before the first Update, since Update reads body and logic.
 */
using UnityEngine;

public class ChickenFlyer : MonoBehaviour {
    ChickenLogic logic;
    Transform body;
    Vector3 origo;
    float startTime;

    // Use this for initialization
    public void Init (GameObject chicken)
    {
        startTime = Time.time;

        logic = chicken.GetComponent<ChickenLogic>();

        // Remove parent, destroy control and head-follower.
        chicken.transform.parent = null;
        Destroy(chicken.GetComponentInChildren<ChickenControl>());
        Destroy(chicken.GetComponentInChildren<FollowHead>());
        Destroy(chicken.GetComponentInChildren<ExplodeOnDeath>());

        // Find body and store its current pos.
        body = logic.bodyGraphics.transform;
        // origo is the rest position that Update adds the shake offset to each frame, so the shake
        // never drifts.
        origo = body.localPosition;

        // Wings to child of body.
        logic.leftWing.parent = body;
        logic.rightWing.parent = body;

        // Light mass and zeroed velocities remove leftover motion from play before the flight
        // forces take over.
        foreach (var rig in chicken.GetComponentsInChildren<Rigidbody2D>())
        {
            rig.mass = 0.1f;
            rig.velocity = Vector2.zero;
            rig.angularVelocity = 0.0f;
        }

        var headF = logic.head.GetComponent<ConstantForce2D>();
        headF.force = Vector2.zero;
        headF.torque = 0.0f;
        var bodyF = logic.body.GetComponent<ConstantForce2D>();
        bodyF.force = Vector2.zero;
        bodyF.torque = 0.0f;
        chicken.GetComponentInChildren<SpringJoint2D>().frequency = 1.5f;

        // Sorting layer - move above everything.
        foreach (var sr in GetComponentsInChildren<SpriteRenderer>())
        {
            // Adding 200 to every sorting order keeps the sprites' relative order while drawing
            // them above lower-ordered sprites.
            sr.sortingOrder += 200;
        }

        // Remove faces
        foreach (var halo in GetComponentsInChildren<HaloCreator>())
        {
            halo.RemoveHalo();
        }

        // Sets layer 30 on the chicken and on every descendant, however deep.
        RecurseLayers(30, chicken.transform);

        // Invoke finds the method by its string name, so renaming Fly or DestroyThis silently
        // stops the call.
        Invoke("Fly", 1.0f);
    }

    void Update ()
    {
        // Move body
        body.localPosition = origo + new Vector3(StaticSettings.SkinSettings.LayEggShake.Evaluate(Time.time - startTime), 0.0f, 0.0f);

        // Flap wings
        float wingAngle = StaticSettings.SkinSettings.LayEggWingAngle.Evaluate(Time.time - startTime);
        logic.rightWing.localEulerAngles = new Vector3(0.0f, 0.0f, wingAngle);
        // The left wing mirrors the right: a curve value of 30 gives 330, which is -30 degrees.
        logic.leftWing.localEulerAngles = new Vector3(0.0f, 0.0f, 360.0f - wingAngle);

        // Scale body
        float bodyScale = StaticSettings.SkinSettings.LayEggBodyScale.Evaluate(Time.time - startTime);
        body.localScale = Vector3.one * bodyScale;
    }

    void Fly()
    {
        // The direction points from the world origin to the second child's world position; a child
        // at (3,4) gives (0.6,0.8). The object needs at least two children.
        Vector2 up = transform.GetChild(1).position.normalized;

        var headF = logic.head.GetComponent<ConstantForce2D>();
        // The head gets 10 and the body 3 along the same direction, so the head pulls ahead of the
        // body.
        headF.force = up * 10.0f;
        headF.torque = 0.0f;
        var bodyF = logic.body.GetComponent<ConstantForce2D>();
        bodyF.force = up * 3.0f;
        bodyF.torque = 0.0f;

        Invoke("DestroyThis", 3.0f);
    }

    void RecurseLayers(int layer, Transform t)
    {
        t.gameObject.layer = layer;
        foreach (Transform child in t)
        {
            RecurseLayers(layer, child);
        }
	}

    public void DestroyThis()
    {
        Destroy(gameObject);
    }
}
