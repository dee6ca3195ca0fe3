/*
 * Anti-aliasing mode enum with a single option valued 1.
 */
namespace UnityStandardAssets.ImageEffects {
    public enum AAMode {
        FXAA3Console = 1
    }
}
