/*
 * Drives an animal's animations using values from the wild-animal XML data. Start finds the XML
 * entry whose name matches this object and applies its roar, walk and fast-run speeds to any of
 * those clips that exist. PlayAttack cross-fades to one of three attack clips, then restores
 * looping once the clip ends. CheckCurrentAnimation re-triggers an idle animation at random
 * intervals while an idle clip is playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GartaLin;

namespace WildApp
{
    public class WildStatusHandler : ObjectStatusHandler
    {
        protected override void StopAllCoroutine()
        {
            base.StopAllCoroutine();
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        /// <summary>
        /// Loops forever, so it runs until it is stopped or its object is disabled.
        /// </summary>
        IEnumerator CheckCurrentAnimation()
        {
            while (true)
            {
                // Random.Range takes integers here, so the wait is a whole number from 5 to 14
                // seconds, with the upper bound excluded.
                float seconds = Random.Range(5, 15);
                yield return new WaitForSeconds(seconds);

                // Only a playing idle clip triggers PlayIdle; any other animation is left alone
                // until the next check.
                if (_animation.IsPlaying("idle_01"))
                {
                    PlayIdle();
                }
                else if (_animation.IsPlaying("idle_02"))
                {
                    PlayIdle();
                }
                else if (_animation.IsPlaying("idle_03"))
                {
                    PlayIdle();
                }
            } // while (true)
        }

        protected override void Start()
        {
            base.Start();

            // Matching is by object name, so the model must be named after its XML entry.
            List<BaseXmlParser._XmlData> xmlList = WildXmlParser.Instance.DataList;
            WildXmlParser.AnimationSpeed aniSpeed = null;
            for (int i = 0; i < xmlList.Count; ++i)
            {
                if (xmlList[i].Name == gameObject.name)
                {
                    // The cast assumes that every entry in this parser's list is AnimalData.
                    aniSpeed = ((WildXmlParser.AnimalData)xmlList[i]).AniSpeed;
                    break;
                }
            }

            // With no match, Start returns before setting any clip speed, and every clip keeps its
            // default speed.
            if (aniSpeed == null)
            {
                Debug.LogError("Fail to find AnimalData!!!!!, this.gameObject.name:" + this.gameObject.name);
                return;
            }

            // Each clip is checked separately, so a missing clip only logs a warning and does not
            // stop the other speeds being set.
            if (_animation[Roar] == null)
            {
                Debug.LogWarning("This GameObject(" + this.gameObject.name + ") has not Roar animation");
            }
            else
            {
                _animation[Roar].speed = aniSpeed.Roar;
            }

            if (_animation[Walk] == null)
            {
                Debug.LogWarning("This GameObject(" + this.gameObject.name + ") has not Walk animation");
            }
            else
            {
                _animation[Walk].speed = aniSpeed.Walk;
            }

            if (_animation[RunFast] == null)
            {
                Debug.LogWarning("This GameObject(" + this.gameObject.name + ") has not RunFast animation");
            }
            else
            {
                _animation[RunFast].speed = aniSpeed.RunFast;
            }
        }

        protected override void Update()
        {
            base.Update();
        }

        protected override IEnumerator PlayAttack(int index = 0)
        {
            // An index outside 1 to 3, including the default 0, is replaced by a random index;
            // Range(1, 4) gives 1, 2 or 3.
            if ((index < 1) || (index > 3))
            {
                index = Random.Range(1, 4);
            }

            string clipName = Attack01;
            if (index == 1 || index == 2)
            {
                // The clip name is built from the index, for example index 2 gives "attack_02".
                clipName = "attack_0" + index;
            }
            else if(index == 3)
            {
                clipName = Attack03_1;
            }
            else
            {
                Debug.LogError(string.Empty);
            }

            AnimationClip clip = _animation.GetClip(clipName);
            if (clip != null)
            {
                _animation.CrossFade(clip.name);
                // WrapMode.Once makes the attack play a single time, so the wait loop below can
                // end.
                _animation.wrapMode = WrapMode.Once;
            }
            else
            {
                Debug.LogError(this.gameObject.name + " has no " + clipName + " Animation!!!!!!!!!!!!!");
            }

            // Waits frame by frame while the clip plays; if the clip was not found, IsPlaying is
            // false and the loop ends at once.
            while (_animation.IsPlaying(clipName))
            {
                yield return null;
            }

            // Looping is restored after every call, whether or not the clip was found.
            _animation.wrapMode = WrapMode.Loop;

            yield break;
        }
    }
}
