// Stand-in for psai.net (the psai music engine): the game triggers themes and sets the volume; nothing is heard.
// The engine keeps the theme it plays and its volume.
namespace psai.net
{
    public class PsaiCore
    {
        static PsaiCore instance;

        public static PsaiCore Instance { get { return instance ?? (instance = new PsaiCore()); } }

        /// <summary>The theme playing (0 while silent) and its intensity, 0..1.</summary>
        public int themeId { get; private set; }
        public float intensity { get; private set; }
        public float volume { get; private set; } = 1f;

        public void TriggerMusicTheme(int themeId, float intensity)
        {
            this.themeId = themeId;
            this.intensity = intensity;
        }

        public void SetVolume(float volume) { this.volume = volume; }

        /// <summary>A fresh music engine, as at a new start of the program.</summary>
        internal static void Reset() { instance = null; }
    }
}
