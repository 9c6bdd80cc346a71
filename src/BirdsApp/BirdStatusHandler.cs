/*
 * Plays a bird's legacy Animation clips for fly start, fly end, roar and attack as coroutines.
 * Each one cross-fades its clip with WrapMode.Once, waits while the clip plays and then sets the
 * shared wrap mode back to Loop. Start reads the bird's roar speed from its BirdsXmlParser entry,
 * matched by GameObject name. The remaining lifecycle, idle and flying overrides only call their
 * base versions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GartaLin;
using CNControl;
using PictureBook;

namespace BirdsApp
{
	public class BirdStatusHandler : ObjectStatusHandler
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

		private IEnumerator CheckCurrentAnimation()
		{
			while (true)
			{
				// The int overload of Random.Range excludes the upper bound, so the wait is 5 to
				// 14 whole seconds; if any of the three idle clips is then playing, PlayIdle is
				// called.
				float seconds = UnityEngine.Random.Range(5, 15);
				yield return new WaitForSeconds(seconds);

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
			}
		}

		protected override void Start()
		{
			base.Start();

			List<BaseXmlParser._XmlData> xmlDataList = BirdsXmlParser.Instance.DataList;
			BirdsXmlParser.AnimationSpeed animationSpeed = null;
			for (int i = 0; i < xmlDataList.Count; i++)
			{
				// The GameObject must be named exactly like its XML Name to match.
				if (xmlDataList[i].Name == gameObject.name)
				{
					animationSpeed = ((BirdsXmlParser.BirdData)xmlDataList[i]).AniSpeed;
					break;
				}
			}
			if (animationSpeed == null)
			{
				Debug.LogError("Fail to find AnimalData!!!!!, this.gameObject.name:"+gameObject.name);
			}
			if (_animation[Roar] == null)
			{
				Debug.LogWarning("This GameObject("
					+gameObject.name+") has not Roar animation");
			}
			else if (animationSpeed != null)
			{
				// When no XML entry matched, animationSpeed is null and the clip keeps its speed.
				_animation[Roar].speed = animationSpeed.Roar;
			}
		}

		protected override void Update()
		{
			base.Update();
		}

		protected override void PlayIdle(int index = 0)
		{
			base.PlayIdle(index);
		}

		protected override void AddPlayIdle(int index = 0)
		{
			base.AddPlayIdle(index);
		}

		protected override void PlayFlying(int index = 0)
		{
			base.PlayFlying(index);
		}
				
		protected override IEnumerator PlayFlyStart()
		{

			AnimationClip clip = _animation.GetClip(FlyStart);
			if(clip != null)
			{
				_animation.CrossFade(clip.name);
				_animation.wrapMode = WrapMode.Once;
			}
			else
			{
				Debug.LogError(gameObject.name+" has no "+FlyStart+" Animation!!!!!!!!!!!!!");
			}
			
			// If the clip is missing, IsPlaying is false at once, so the wrap mode is restored
			// immediately.
			while (_animation.IsPlaying(FlyStart))
			{
				
				yield return null;
			}
			
			_animation.wrapMode = WrapMode.Loop;

		}


		protected override void AddPlayFlying(int index = 0)
		{
			base.AddPlayFlying(index);
		}
		
		protected override IEnumerator PlayFlyEnd()
		{
			
			AnimationClip clip = _animation.GetClip(FlyEnd);
			if(clip != null)
			{
				_animation.CrossFade(clip.name);
				_animation.wrapMode = WrapMode.Once;
			}
			else
			{
				Debug.LogError(name+"has no "+FlyEnd+" Animation!!!!!!!!!!!!!");
			}
			
			while (_animation.IsPlaying(FlyEnd))
			{
				
				yield return null;
			}
			
			_animation.wrapMode = WrapMode.Loop;
		}

		protected override IEnumerator PlayRoar()
		{
			base.PlayRoar();

			AnimationClip clip = _animation.GetClip(Roar);
			if(clip != null)
			{
				_animation.CrossFade(clip.name);
				_animation.wrapMode = WrapMode.Once;
			}
			else
			{
				// Without a roar clip the sound still plays but keeps running, since the coroutine
				// ends here.
				audioSource.clip = roarAudioClip;
				audioSource.Play();
				yield break;
			}

			audioSource.clip = roarAudioClip;
			audioSource.Play();

			while (_animation.IsPlaying(Roar))
			{
				yield return null;
			}

			// The roar sound is cut when the animation ends, so its length follows the clip.
			audioSource.Stop();
			_animation.wrapMode = WrapMode.Loop;
		}

		protected override IEnumerator PlayAttack(int index = 0)
		{
			if (index < 1 || index > 3)
			{
				// The int overload excludes 3, so an out-of-range index picks attack 1 or 2 only,
				// e.g. 0 or 7 becomes 1 or 2.
				index = UnityEngine.Random.Range(1,3);
			}
			
			string clipName = Attack01;
			if (index == 1 || index == 2)
			{
				// Index 1 gives "attack_01" and index 2 gives "attack_02".
				clipName = "attack_0"+index;
			}
			else if (index == 3)
			{
				clipName = Attack03;
			}
			else
			{
				Debug.LogError(string.Empty);
			}

			AnimationClip clip = _animation.GetClip(clipName);
			if (clip != null)
			{
				_animation.CrossFade(clip.name);
				_animation.wrapMode = WrapMode.Once;
			}
			else
			{
				Debug.LogError(gameObject.name+" has no "+clipName+" Animation!!!!!!!!!!!!!");
				// Leaves the wrap mode unchanged when the clip is missing.
				yield break;
			}

			while (_animation.IsPlaying(clipName))
			{
				yield return null;
			}
			
			_animation.wrapMode = WrapMode.Loop;
		}


	}
}
