using UnityEngine;

/// <summary>
/// Gives the character its face, a child sprite.
/// </summary>
public class HaloCreator : MonoBehaviour
{
    public Sprite face;

    GameObject halo;

    void Start ()
    {
        halo = new GameObject("Halo");
        halo.transform.parent = transform;
        halo.transform.localPosition = Vector3.zero;
        halo.AddComponent<SpriteRenderer>().sprite = face;
    }

    public void RemoveHalo()
    {
        Destroy(halo);
    }
}
