using UnityEngine;

namespace Qualalin.Game
{
    // CameraPlayResources.shaders の並び
    public enum ShaderList
    {
        BloodHit, Blur, BulletHole, Chromatical, Colored, DropWater, Drunk, FishEye, FlyVision,
        Glitch, Glitch2, Glitch3, Hit, Infrared, Inverse, MangaFlash, NightVision, Noise, Pixel,
        Radial, Shake, Shockwave, SniperScope, Thermavision, WidescreenH, XRay, Zoom
    }
    public enum Texture2DBloodHit { Anm1, Anm2, Anm3, Anm4, Anm5, Anm6, Anm7 }
    public enum Texture2DBulletHole { Anm1, Anm2 }
    public enum Texture2DRainDrop { Anm1, Anm2 }

    /// <summary>
    /// The "CameraPlayResources" prefab: the effect shaders and textures, indexed by the enums above.
    /// </summary>
    public class CameraPlayResources : MonoBehaviour
    {
        public Shader[] shaders;
        public Texture2D[] texBloodHit;
        public Texture2D[] texBulletHole;
        public Texture2D[] texRainDrop;
        public Texture2D texFlyVision;
        public Texture2D texGlitch2;
        public Texture2D texGlitch3;
        public Texture2D texNoise;
        public Texture2D texShockWave;
    }
}
