using UnityEngine;

/// <summary>
/// The skin asset: swap and animation curves, the players' colours and places, sprites and sounds.
/// </summary>
public class NeduSkinSettings : ScriptableObject
{
    /// <summary>
    /// Chance to swap form on a check, over seconds spent in the form.
    /// </summary>
    public AnimationCurve chickenCurve;
    public AnimationCurve eggCurve;

    public AnimationCurve LayEggShake;
    public AnimationCurve LayEggWingAngle;
    public AnimationCurve LayEggBodyScale;
    public AnimationCurve EggCrackEggScale;
    public AnimationCurve EggCrackChickenScale;

    public float probabilityOfEggStart;
    public Sprite splittedEggSprite;

    public AudioClip[] audioClips;

    /// <summary>
    /// One each for the four players.
    /// </summary>
    public Color[] colors;
    public Vector3[] positions;
    public Vector3[] eulerAngles;

    public AudioClip GetAudioClip(string name)
    {
        return System.Array.Find(audioClips, clip => clip.name == name);
    }

    public Color GetColor(int playerNumber)
    {
        return colors[playerNumber];
    }

    public Vector3 GetPosition(int playerNumber)
    {
        return positions[playerNumber];
    }

    public Vector3 GetEulerAngle(int playerNumber)
    {
        return eulerAngles[playerNumber];
    }
}
