/*
 * Standard Unity callback events: start, enable and disable, visibility, mouse, 3D and 2D
 * collision and trigger, and particle collision.
 */
namespace antilunchbox
{
    public enum AudioSourceStandardEvent
    {
        OnStart,
        OnVisible,
        OnInvisible,
        OnCollisionEnter,
        OnCollisionExit,
        OnTriggerEnter,
        OnTriggerExit,
        OnMouseEnter,
        OnMouseClick,
        OnEnable,
        OnDisable,
        OnCollisionEnter2D,
        OnCollisionExit2D,
        OnTriggerEnter2D,
        OnTriggerExit2D,
        OnParticleCollision
    }
}
