/*
 * Background music singleton that preloads three tracks into a SoundLoader on its own GameObject
 * and plays one at a time, fading the last played track's volume on request.
 */
using UnityEngine;

namespace Sound
{
    public class BgmSounds:BaseSinglton<BgmSounds>
    {
        private SoundLoader _soundLoader;

        public enum BgmSoundType
        {
            Game1,
            Garage,
            Settlement
        }

        public override void Init()
        {
            base.Init();
            _soundLoader = SoundLoader.BuildBind( gameObject);
            _soundLoader.OrderSound(2001001);
            _soundLoader.OrderSound(2001002);
            _soundLoader.OrderSound(2001003);
        }

        public override void Build()
        {
            base.Build();
        }

        public void PlaySound(BgmSoundType soundType,float delay = 0)
        {
            // Stopping every track first keeps only the chosen one audible.
            _soundLoader.StopAll();
            switch (soundType)
            {
                case BgmSoundType.Game1:
                    _soundLoader.Play(2001001,delay);
                    break;
                case BgmSoundType.Garage:
                    _soundLoader.Play(2001002,delay);
                    break;
                case BgmSoundType.Settlement:
                    _soundLoader.Play(2001003, delay);
                    break;
            }
        }

        public void SetVolumn(float percent)
        {
            // Fades only the track most recently started through Play, via the loader's current
            // id.
            _soundLoader.SetLerpVolume(percent);
        }
    }
}
