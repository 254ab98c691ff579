// Stand-in for the SpriteGlow plug-in: the glow settings as plain data (nothing is drawn).
using UnityEngine;

namespace SpriteGlow
{
    public class SpriteGlowEffect : MonoBehaviour
    {
        public Color GlowColor { get; set; } = Color.white;
        public float GlowBrightness { get; set; } = 2f;
        public int OutlineWidth { get; set; } = 1;
    }
}
