using UnityEngine;

namespace CalviNor
{
    /// <summary>
    /// Small helpers shared by the music and spin screens.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// The format for textures that album art is loaded into: RGB24, which every device
        /// supports (album art has no alpha).
        /// </summary>
        public static TextureFormat GetSupportedTextureFormat()
        {
            return TextureFormat.RGB24;
        }

        public static void SetActive(GameObject[] objects, bool active)
        {
            for (int i = 0; i < objects.Length; ++i)
            {
                objects[i].SetActive(active);
            }
        }
    }
}
