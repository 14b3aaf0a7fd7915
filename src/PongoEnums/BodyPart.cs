/*
 * Enumerates body parts, plus the egg, as distinct named values.
 */
namespace PongoEnums
{
    public enum BodyPart
    {
        Body,
        Head,
        Ass,
        Neck,
        Egg
    }
}
