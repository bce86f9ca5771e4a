/*
 * Singleton for short interface and car effects: Init preloads every clip into a SoundLoader on
 * its own object, and PlaySound maps each enum member to its own fixed sound id. Unlike the music
 * and ambience classes it never calls StopAll, so several effects can sound at once. Replaying a
 * clip that is still playing restarts it, since the same AudioSource is played again.
 */
using UnityEngine;

namespace Sound
{
    public class UISounds:BaseSinglton<UISounds>
    {
        private SoundLoader _soundLoader;

        public enum UISoundType
        {
            UI_Next,
            UI_Back,
            UI_MenuIn,
            UI_MenuOut,
            UI_StartCountDown,
            UI_Tips,
            UI_toggleon,
            UI_toggleoff,
            UI_LockClick,
            UI_GetCar,
            UI_Clap,
            UI_CountDown,
            UI_Upgrade,
            UI_StartGame,
            UI_Complete,

            Car_NormalStart,
            Car_RoadsterStart,
            Car_RadarSlow,
            Car_RadarMid,
            Car_RadarFast,
            Car_ShiftGears,
            Car_Impact,
            Car_Trumpet
        }

        /// <summary>
        /// Init must run before PlaySound; it attaches the loader and orders all 23 clips, one per
        /// enum member, so each Play finds its data.
        /// </summary>
        public override void Init()
        {
            base.Init();
            _soundLoader = SoundLoader.BuildBind( gameObject);
            // Ids from 1001001 to 1001015 back the UI_ members in declaration order, one per
            // member.
            _soundLoader.OrderSound(1001001);
            _soundLoader.OrderSound(1001002);
            _soundLoader.OrderSound(1001003);
            _soundLoader.OrderSound(1001004);
            _soundLoader.OrderSound(1001005);
            _soundLoader.OrderSound(1001006);
            _soundLoader.OrderSound(1001007);
            _soundLoader.OrderSound(1001008);
            _soundLoader.OrderSound(1001009);
            _soundLoader.OrderSound(1001010);
            _soundLoader.OrderSound(1001011);
            _soundLoader.OrderSound(1001012);
            _soundLoader.OrderSound(1001013);
            _soundLoader.OrderSound(1001014);
            _soundLoader.OrderSound(1001015);


            // The car ids are not consecutive, so the switch below, not enum order, decides which
            // id each member plays.
            _soundLoader.OrderSound(4001001);
            _soundLoader.OrderSound(4001003);
            _soundLoader.OrderSound(4001005);
            _soundLoader.OrderSound(4001006);
            _soundLoader.OrderSound(4001007);
            _soundLoader.OrderSound(4001008);
            _soundLoader.OrderSound(4001009);
            _soundLoader.OrderSound(4001010);
        }

        public override void Build()
        {
            
        }

        public void PlaySound(UISoundType uiSoundType,float delay = 0)
        {
            // Any value not listed falls through the switch silently and plays nothing.
            switch (uiSoundType)
            {
                // Each case forwards delay unchanged; the loader ignores ids that were never
                // ordered.
                case UISoundType.UI_Next:
                    _soundLoader.Play(1001001, delay);
                    break;
                case UISoundType.UI_Back:
                    _soundLoader.Play(1001002, delay);
                    break;
                case UISoundType.UI_MenuIn:
                    _soundLoader.Play(1001003, delay);
                    break;
                case UISoundType.UI_MenuOut:
                    _soundLoader.Play(1001004, delay);
                    break;
                case UISoundType.UI_StartCountDown:
                    _soundLoader.Play(1001005, delay);
                    break;
                case UISoundType.UI_Tips:
                    _soundLoader.Play(1001006, delay);
                    break;
                case UISoundType.UI_toggleon:
                    _soundLoader.Play(1001007, delay);
                    break;
                case UISoundType.UI_toggleoff:
                    _soundLoader.Play(1001008, delay);
                    break;
                case UISoundType.UI_LockClick:
                    _soundLoader.Play(1001009, delay);
                    break;
                case UISoundType.UI_GetCar:
                    _soundLoader.Play(1001010, delay);
                    break;
                case UISoundType.UI_Clap:
                    _soundLoader.Play(1001011, delay);
                    break;
                case UISoundType.UI_CountDown:
                    _soundLoader.Play(1001012, delay);
                    break;
                case UISoundType.UI_Upgrade:
                    _soundLoader.Play(1001013, delay);
                    break;
                case UISoundType.UI_StartGame:
                    _soundLoader.Play(1001014, delay);
                    break;
                case UISoundType.UI_Complete:
                    _soundLoader.Play(1001015, delay);
                    break;

                // Car members map to 4001001, 4001003 and 4001005 to 4001010, matching the ids
                // ordered in Init, so every case has a loaded clip.
                case UISoundType.Car_NormalStart:
                    _soundLoader.Play(4001001, delay);
                    break;
                case UISoundType.Car_RoadsterStart:
                    _soundLoader.Play(4001003, delay);
                    break;
                case UISoundType.Car_RadarSlow:
                    _soundLoader.Play(4001005, delay);
                    break;
                case UISoundType.Car_RadarMid:
                    _soundLoader.Play(4001006, delay);
                    break;
                case UISoundType.Car_RadarFast:
                    _soundLoader.Play(4001007, delay);
                    break;
                case UISoundType.Car_ShiftGears:
                    _soundLoader.Play(4001008, delay);
                    break;
                case UISoundType.Car_Impact:
                    _soundLoader.Play(4001009, delay);
                    break;
                case UISoundType.Car_Trumpet:
                    _soundLoader.Play(4001010, delay);
                    break;
            }
        }

        public void StopSound(UISoundType uiSoundType)
        {
            
        }
    }
}
