/*
 * Flags enum of allowed control axes, where Both equals Horizontal | Vertical.
 */
namespace CnControls {
    [System.Flags]
    public enum ControlMovementDirection {
        Horizontal	= 1,
        Vertical	= 2,
        Both		= 3,
    }
}
