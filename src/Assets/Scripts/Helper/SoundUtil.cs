/*
 * Wraps the Common sound-effect calls with fixed sound keys, delayed starts, repeats and random
 * playback. Delayed and repeating playback is built from DOTween sequences whose ids are
 * SoundActionName plus the sound key. The stop methods use those ids to kill pending or looping
 * callbacks by key, as well as halting the clip itself. The single-play paths check
 * Common.IsPlaySoundEffect first, so a clip that is already playing is not started again.
 */
using Extensions;
using DG.Tweening;
using UnityEngine;

namespace WelneVan
{
    public static class SoundUtil
    {


        //common
        public const string SoundActionName = "SoundAction";

        public static void PlaySmallStepComplete(float delay = 0, bool isSingle = false)
        {
            DelayPlaySound("Common:045", delay, isSingle);
        }
        public static void PlayBigStepComplete(float delay = 0)
        {
            DelayPlaySound("Common:046", delay);
        }
        public static void PlaySound(string key)
        {
            DelayPlaySound(key, 0);
        }

        public static void PlayFingerAttatch()
        {
            if (!Common.IsPlaySoundEffect("Common:009"))
            {
                Common.PlaySoundEffect("Common:009");
            }
        }
        public static void PlayObjectClick()
        {
            if (!Common.IsPlaySoundEffect("Common:010"))
            {
                Common.PlaySoundEffect("Common:010");
            }
        }

        /// <summary>
        /// Returns an outer sequence, with id key plus "_0", that waits firstDelay. It then starts
        /// an inner sequence, with id SoundActionName plus key, which plays the sound at once and
        /// again every interval seconds without end.
        /// </summary>
        public static Sequence RepeatPlaySound(string soundKey, float interval, float firstDelay = 0)
        {
            Sequence soundAction = DOTween.Sequence();
            soundAction.SetDelay(firstDelay);
            soundAction.AppendCallback(() =>
            {

            Sequence action = DOTween.Sequence();
            action.AppendCallback(() =>
            {
               Common.PlaySoundEffect(soundKey);

            });
          action.AppendInterval(interval);
              action.SetId(SoundActionName + soundKey);
              action.SetLoops(-1);
          });
            soundAction.SetId(SoundActionName + soundKey + "_0");
            return soundAction;
        }
        /// <summary>
        /// The inner loop is always killed. The outer sequence is killed only when
        /// stopDelayActionPlay is true, so a stop during firstDelay without that flag still lets
        /// the outer callback start the loop later.
        /// </summary>
        public static void StopRepeatPlay(string soundKey, bool stopCurrentPlay = false, bool stopDelayActionPlay = false)
        {
            // DelayPlaySound uses this same id, so a pending delayed play of the same key is
            // cancelled as well.
            DOTween.Kill(SoundActionName + soundKey);
            if (stopCurrentPlay)
            {
                Common.StopSoundEffect(soundKey);
            }

            if (stopDelayActionPlay)
            {
                DOTween.Kill(SoundActionName + soundKey + "_0");
            }
        }

        /// <summary>
        /// Fires after delayTime through an interval followed by a callback. With isSinglePlay, the
        /// sound is skipped if it is already playing when the callback runs.
        /// </summary>
        public static void DelayPlaySound(string soundKey, float delayTime = 0, bool isSinglePlay = false)
        {
            Sequence soundAction = DOTween.Sequence();
            soundAction.AppendInterval(delayTime);
            soundAction.AppendCallback(() =>
            {
                if (isSinglePlay)
                {
                    SinglePlaySound(soundKey);
                }
                else
                {
                    Common.PlaySoundEffect(soundKey);
                }
            });
            soundAction.SetId(SoundActionName + soundKey);
        }

        public static void StopDelayPlaySound(string soundKey)
        {
            // Kills a pending delayed play or repeat loop for the key, then stops the clip if it
            // is already sounding.
            DOTween.Kill(SoundActionName + soundKey);
            Common.StopSoundEffect(soundKey);
        }

        public static void SinglePlaySound(string soundKey)
        {
            if(!Common.IsPlaySoundEffect(soundKey))
            {
                Common.PlaySoundEffect(soundKey);
            }
        }

        public static void StopSoundPlay(string soundKey)
        {
            Common.StopSoundEffect(soundKey);
        }

        //P008 
        public static void PlayOvenButtonClickSound()
        {
            Common.PlaySoundEffect("P008:012");
        }
        public static void PlayOvenCloseDoorSound()
        {
            Common.PlaySoundEffect("P008:013");
        }
        public static void PlayOvenOpenDoorSound()
        {
            Common.PlaySoundEffect("P008:015");
        }

        public static void PlayOvenWorkSound(float delay = 0)
        {
            DelayPlaySound("P008:014", delay);
        }

        /// <summary>
        /// Only stops the clip. Unlike StopDelayPlaySound, this does not cancel a delayed start
        /// queued by PlayOvenWorkSound that has not fired yet.
        /// </summary>
        public static void StopOvenWorkSound()
        {
            Common.StopSoundEffect("P008:014");
        }

        public static void PlayOvenBakeComplete(float delay)
        {
            DelayPlaySound("P008:016", delay);
        }

        public static void PlayOvenComplete()
        {
            Common.PlaySoundEffect("P008:022");
        }

        public static void PlayOpenCapSound()
        {
            Common.PlaySoundEffect("Common:081");
        }

        public static void PlayCloseCapSound()
        {
            Common.PlaySoundEffect("Common:082");
        }

        public static void PlaySceneEndStageHornSound(float delay = 0)
        {
            DelayPlaySound("Common:055", delay); 
        }

        public static void PlayTryAgain()
        {
            Common.PlaySoundEffect("Common:058");
        }

        public static void PossiblePlay(string soundKey, float chance = 0.5f)
        {
            // Random.Range with float arguments includes both ends. The sound plays when the draw
            // is at least chance, so chance is the probability of skipping: 0.5 plays about half
            // the time, and 0.8 about a fifth of the time.
            var randNum = Random.Range(0.0f, 1.0f);
            if (randNum >= chance)
            {
                Common.PlaySoundEffect(soundKey);
            }
        }

        //Style Sounds

        public static void PlayChooseStyleSound()
        {
            Common.PlaySoundEffect("Common:040");
        }


        //Deco Sounds


        public static void PlayChooseDecoSound()
        {
            SinglePlaySound("Common:056");
        }
    }
}
