/*
 * Ambient sound singleton that preloads three clips into a SoundLoader and plays one chosen
 * ambience, stopping the others first.
 */
using UnityEngine;

namespace Sound
{
    public class EnvironmentSounds : BaseSinglton<EnvironmentSounds>
    {
        private SoundLoader _soundLoader;

        public enum EnvironmentType
        {
            CityDay,
            CityAfternoon,
            Mall
        }

        public override void Init()
        {
            base.Init();
            // BuildBind reuses an existing loader on this object, and OrderSound skips ids already
            // loaded, so repeated Init adds nothing twice.
            _soundLoader = SoundLoader.BuildBind( gameObject);
            _soundLoader.OrderSound(3001001);
            _soundLoader.OrderSound(3001002);
            _soundLoader.OrderSound(3001003);
        }

        public override void Build()
        {
            base.Build();
        }

        public void PlaySound(EnvironmentType soundType, float delay = 0)
        {
            // Stop everything before playing so ambiences never overlap.
            _soundLoader.StopAll();
            switch (soundType)
            {
                case EnvironmentType.CityDay:
                    _soundLoader.Play(3001001, delay);
                    break;
                case EnvironmentType.CityAfternoon:
                    _soundLoader.Play(3001002, delay);
                    break;
                case EnvironmentType.Mall:
                    _soundLoader.Play(3001003, delay);
                    break;
            }
        }

    }
}
