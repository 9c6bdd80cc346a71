/*
 * Drives an animal's animations on top of ObjectStatusHandler. Start finds this object's entry in
 * DomesticXmlParser by matching gameObject.name and copies that entry's roar, walk and run-fast
 * speeds onto the clips. The roar, attack and eat coroutines each cross-fade one clip in Once
 * mode, wait while it plays and then put the wrap mode back to Loop. The flying members only log
 * an error, and most lifecycle overrides just call the base.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GartaLin;


namespace DomesticApp
{
	public class DomesticStatusHandler : ObjectStatusHandler
	{
		protected override void StopAllCoroutine ()
		{
			// Calls Unity's StopAllCoroutines, which stops every coroutine running on this
			// behaviour.
			base.StopAllCoroutines ();
		}
		
		protected override void Awake ()
		{
			base.Awake ();
		}
		
		protected override void OnEnable ()
		{
			base.OnEnable ();
		}
		
		protected override void OnDisable ()
		{
			base.OnDisable ();
		}
		
		/// <summary>
		/// Loops forever: after each random wait, if any of the three idle clips is playing, it
		/// restarts idle index 0.
		/// </summary>
		IEnumerator CheckCurrentAnimation ()
		{
			while (true) {
				// Both arguments are ints, so the integer overload is used and the upper bound is
				// excluded, giving whole-second waits from 5 to 14.
				float seconds = Random.Range (5, 15);
				
				yield return new WaitForSeconds (seconds);
				if (_animation.IsPlaying ("idle_01")) {
					PlayIdle (0);
				} else if (_animation.IsPlaying ("idle_02")) {
					PlayIdle (0);
				} else if (_animation.IsPlaying ("idle_03")) {
					PlayIdle (0);
				}
			}
		}
		
		protected override void Start ()
		{
			base.Start ();
			
			List<BaseXmlParser._XmlData> animalDataList = DomesticXmlParser.Instance.DataList;
			
			DomesticXmlParser.AnimationSpeed aniSpeedPerAnimal = null;
			// Linear search where the first name match wins; the cast assumes each entry in the
			// list is an AnimalData.
			for (int i = 0; i < animalDataList.Count; i++) {
				if (animalDataList [i].Name == gameObject.name) {
					aniSpeedPerAnimal = ((DomesticXmlParser.AnimalData)animalDataList [i]).AniSpeed;
					break;
				}
			}
			
			// With no match, Start returns early and every clip keeps its default speed.
			if (aniSpeedPerAnimal == null) {
				Debug.LogError ("Fail to find AnimalData!!!!!, this.gameObject.name:" + this.gameObject.name);
				return;
			}

			// A missing clip only logs a warning, and the remaining speeds are still applied.
			if (_animation [ObjectStatusHandler.Roar] == null) {
				Debug.LogWarning ("This GameObject(" + gameObject.name + ") has not Roar animation");
			} else {
				_animation [ObjectStatusHandler.Roar].speed = aniSpeedPerAnimal.Roar;
			}
			
			if (_animation [ObjectStatusHandler.Walk] == null) {
				Debug.LogWarning ("This GameObject(" + gameObject.name + ") has not Walk animation");
			} else {
				_animation [ObjectStatusHandler.Walk].speed = aniSpeedPerAnimal.Walk;
			}
			
			if (_animation [ObjectStatusHandler.RunFast] == null) {
				Debug.LogWarning ("This GameObject(" + gameObject.name + ") has not RunFast animation");
			} else {
				_animation [ObjectStatusHandler.RunFast].speed = aniSpeedPerAnimal.RunFast;
			}
		}
		
		protected override void Update ()
		{
			base.Update ();
		}
		
		protected override void PlayIdle (int index = 0)
		{
			base.PlayIdle (index);
		}
		
		protected override void AddPlayIdle (int index = 0)
		{
			base.AddPlayIdle (index);
		}
		
		protected override void PlayRun ()
		{
			base.PlayRun ();
		}
		
		protected override void PlayFlying (int index = 0)
		{
			Debug.LogError (string.Empty);
		}
		
		protected override IEnumerator PlayFlyStart ()
		{
			Debug.LogError (string.Empty);
			yield return null;
		}
		
		protected override void AddPlayFlying (int index = 0)
		{
			Debug.LogError (string.Empty);
		}
		
		protected override IEnumerator PlayFlyEnd ()
		{
			Debug.LogError (string.Empty);
			yield return null;
		}
		
		protected override IEnumerator PlayRoar ()
		{
			AnimationClip clip = _animation.GetClip (ObjectStatusHandler.Roar);
			if (clip != null) {
				_animation.CrossFade (clip.name);
				_animation.wrapMode = WrapMode.Once;
			} else {
				Debug.LogError (gameObject.name + " has no " + ObjectStatusHandler.Roar + " Animation!!!!!!!!!!!!!");
			}
			
			// The sound starts even when the clip is missing; in that case IsPlaying is false at
			// once, so the loop exits and Stop runs on the same frame.
			audioSource.clip = roarAudioClip;
			audioSource.Play ();
			
			while (_animation.IsPlaying (ObjectStatusHandler.Roar)) {
				yield return null;
			}
			
			audioSource.Stop ();
			// Restores Loop, undoing the Once set above, so clips played after the roar loop
			// again.
			_animation.wrapMode = WrapMode.Loop;
		}
		
		protected override IEnumerator PlayAttack (int index = 0)
		{
			// index 1~3
			if (index < 1 || index > 3) {
				// The integer overload excludes 3, so an out-of-range index such as 0 or 7 becomes
				// 1 or 2 and never 3.
				index = Random.Range (1, 3);
			}
			
			string clipName = ObjectStatusHandler.Attack01;
			
			if (index == 1 || index == 2) {
				// Builds the clip name from the index, so 2 gives "attack_02".
				clipName = "attack_0" + index;
			} else if (index == 3) {
				clipName = ObjectStatusHandler.Attack03;
			} else {
				Debug.LogError (string.Empty);
			}
			
			AnimationClip clip = _animation.GetClip (clipName);
			if (clip != null) {
				_animation.CrossFade (clip.name);
				_animation.wrapMode = WrapMode.Once;
			} else {
				Debug.LogError (gameObject.name + " has no " + clipName + " Animation!!!!!!!!!!!!!");
			}
			
			// Waits on the name rather than the clip, so a missing clip ends the wait immediately.
			while (_animation.IsPlaying (clipName)) {
				yield return null;
			}
			
			_animation.wrapMode = WrapMode.Loop;
		}
		
		protected override IEnumerator PlayEat ()
		{
			AnimationClip clip = _animation.GetClip (ObjectStatusHandler.Eat);
			if (clip != null) {
				_animation.CrossFade (clip.name);
				_animation.wrapMode = WrapMode.Once;
			} else {
				Debug.LogError (name + "has no " + ObjectStatusHandler.Eat + " Animation!!!!!!!!!!!!!");
			}
			
			while (_animation.IsPlaying (ObjectStatusHandler.Eat)) {
				yield return null;
			}
			
			_animation.wrapMode = WrapMode.Loop;
		}
	}
}
