/*
 * Plain value struct of public fields holding audio and controller settings, three achievement
 * flags and a running zombie kill count.
 */
using EasyStorage;

namespace Menu_Sample_Windows
{
    public struct GameData
    {
        //Music Settings
        public float _musicVolume;
        public float _soundVolume;

        //Controller Settings
        public int _sensitivity;
        public int _invertY;

        //Achievements
        public bool _survior;
        public bool _killed100;
        public bool _killed1000;

        public int _zombiesKilled;
    }
}
