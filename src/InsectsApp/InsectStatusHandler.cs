/*
 * Configures an insect model's animation playback from parsed insect data and plays its roar
 * sound. Start matches this GameObject's name against the insect data list. It copies the roar,
 * walk and run-fast speeds onto the matching clips and warns for each clip the model lacks.
 * PlayRoar plays the roar clip to its end and then sets the animation wrap mode to loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GartaLin;

namespace InsectsApp
{
	public class InsectStatusHandler : ObjectStatusHandler
	{
		public InsectStatusHandler() : base()
		{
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
		/// Loops forever. Random.Range is called with ints, so each wait is a whole number of
		/// seconds from 5 to 14. After each wait, if any of the three idle clips is playing, it
		/// calls PlayIdle(0).
		/// </summary>
		private IEnumerator CheckCurrentAnimation()
		{
			while (true)
			{
				float seconds = UnityEngine.Random.Range(5, 15);
				yield return new WaitForSeconds(seconds);

				if (_animation.IsPlaying("idle_01"))
				{
					PlayIdle(0);
				}
				else if (_animation.IsPlaying("idle_02"))
				{
					PlayIdle(0);
				}
				else if (_animation.IsPlaying("idle_03"))
				{
					PlayIdle(0);
				}
			}
		}
		
		protected override void Start()
		{
			base.Start();

			List<BaseXmlParser._XmlData> xmlDataList = InsectsXmlParser.Instance.DataList;
			InsectsXmlParser.AnimationSpeed animationSpeed = null;
			
			// Linear search by GameObject name, stopping at the first match. The cast requires the
			// matched entry to be an InsectData.
			for(int i=0; i<xmlDataList.Count; ++i)
			{
				if(xmlDataList[i].Name == this.gameObject.name)
				{
					InsectsXmlParser.InsectData mData = (InsectsXmlParser.InsectData)xmlDataList[i];
					animationSpeed = mData.AniSpeed;
					break;
				}
			}
			
			// Continues after logging; with a missing entry the present animations below keep
			// their speed.
			if(animationSpeed == null)
			{
				Debug.LogError("Fail to find AnimalData!!!!!, this.gameObject.name:" + this.gameObject.name);
			}			
			
			// Each clip is checked on its own. A missing clip only logs a warning, and the
			// remaining clips still get their speeds.
			if(_animation[GartaLin.ObjectStatusHandler.Roar] == null)
			{
				Debug.LogWarning("This GameObject(" + this.gameObject.name + ") has not Roar animation");
			}
			else if(animationSpeed != null)
			{
				_animation[GartaLin.ObjectStatusHandler.Roar].speed = animationSpeed.Roar;
			}
			
			if(_animation[GartaLin.ObjectStatusHandler.Walk] == null)
			{
				Debug.LogWarning("This GameObject(" + this.gameObject.name + ") has not Walk animation");
			}
			else if(animationSpeed != null)
			{
				_animation[GartaLin.ObjectStatusHandler.Walk].speed = animationSpeed.Walk;
			}

			if(_animation[GartaLin.ObjectStatusHandler.RunFast] == null)
			{
				Debug.LogWarning("This GameObject(" + this.gameObject.name + ") has not RunFast animation");
			}
			else if(animationSpeed != null)
			{
				_animation[GartaLin.ObjectStatusHandler.RunFast].speed = animationSpeed.RunFast;
			}
		}
		
		protected override void Update()
		{
			base.Update();
		}

		protected override IEnumerator PlayRoar()
		{
			Debug.Log("ObjectStatusHandler.PlayRoar()");
			
			audioSource.clip = roarAudioClip;
			audioSource.Play();
			
			// Waits one frame at a time until the roar sound finishes, and only then switches the
			// animation to looping.
			while(audioSource.isPlaying)
			{
				yield return null;
			}
			
			audioSource.Stop();

			_animation.wrapMode = WrapMode.Loop;
		}
	}
}
