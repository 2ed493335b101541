// Stand-in for the engine's Graphics and RenderSettings: drawing is a no-op, scene lighting settings are kept.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }

    public static class RenderSettings
    {
        static RenderSettings()
        {
            Reset();
            Host.WorldReset += Reset;
        }

        static void Reset()
        {
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
            skybox = null;
            fogColor = Color.gray;
            fogDensity = 0.01f;
        }

        public static Color ambientLight { get; set; }

        public static Material skybox { get; set; }

        public static Color fogColor { get; set; }

        public static float fogDensity { get; set; }
    }
}
