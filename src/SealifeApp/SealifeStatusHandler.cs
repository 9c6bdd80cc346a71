/*
 * Drives the animation of one sea-creature model. Start finds the creature's record by matching
 * the game object's name and applies its walk and fast speeds to the Swim and SwimFast clips. Each
 * Play method cross-fades to its clip. Attack, Death and Yes play once and then set wrap mode back
 * to Loop. Swim and SwimFast loop, and their coroutines last as long as status stays on that
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GartaLin;


namespace SealifeApp {

public class SealifeStatusHandler : ObjectStatusHandler {
	protected override void Awake () {
		base.Awake();
	}
	
	protected override void OnEnable () {
		// The base OnEnable is not called; every re-enable simply starts the model in Idle.
		Status = ObjectStatusHandler.ObjectStatus.Idle;
	}
	
	protected override void OnDisable () {		
	}

	protected override void Start () {
		// Get aniSpeed from XML
		List<BaseXmlParser._XmlData> xmlDataList = SealifeXmlParser.Instance.DataList;
		
		SealifeXmlParser.AnimationSpeed aniSpeed = null;
		
		for(int i=0;i<xmlDataList.Count;i++) {
			// The match is exact. A model whose object name differs from its record name, for
			// example with a trailing "(Clone)", finds no speeds and returns after logging.
			if(xmlDataList[i].Name == gameObject.name) {
				aniSpeed = (xmlDataList[i] as SealifeXmlParser.AnimalData).AniSpeed;
				break;
			} // End of if
		} // End of for
		
		if(aniSpeed == null) {
			Debug.LogError("Fail to find AnimalData!!!!!, this.gameObject.name:" + gameObject.name);
			return;
		} // End of if
		
		// Animation clip speed
		if(_animation[ObjectStatusHandler.Swim] == null) {
			Debug.LogWarning("This GameObject(" + gameObject.name + ") has not Walk animation");
		} else {
			// Swim takes its speed from the Walk value and SwimFast from RunFast. For example,
			// Walk 1.5 plays Swim 50% faster than authored.
			_animation[ObjectStatusHandler.Swim].speed = aniSpeed.Walk;
		} // End of else
		
		if(_animation[ObjectStatusHandler.SwimFast] == null) {		
			Debug.LogWarning("This GameObject(" + gameObject.name + ") has not RunFast animation");
		} else {
			_animation[ObjectStatusHandler.SwimFast].speed = aniSpeed.RunFast;
		} // End of else
	}
	
	protected override void Update () {
	}

	protected override void PlayIdle (int index=0) {
		AnimationClip clip = _animation.GetClip(ObjectStatusHandler.Idle);
		if(clip != null) {
			// CrossFade blends from the current clip into Idle instead of cutting to it.
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Loop;
		} else {
			Debug.LogError("There is no " + ObjectStatusHandler.Idle + " Animation!!!!!!!!!!!!!");
		} // End of else
	}
	
	protected override void AddPlayIdle (int index=0) {
		AnimationClip clip = _animation.GetClip(ObjectStatusHandler.Idle);
		if(clip != null) {
			// CrossFadeQueued starts Idle only after the clips already playing finish, so an
			// attack or nod is not cut off.
			_animation.CrossFadeQueued(ObjectStatusHandler.Idle);
		} else {
			Debug.LogError("There is no " + ObjectStatusHandler.Idle + " Animation!!!!!!!!!!!!!");
		} // End of else
	}

	protected override IEnumerator PlayAttack (int index=0) {
		AnimationClip clip = _animation.GetClip(ObjectStatusHandler.Attack);
		if(clip != null) {
			_animation.CrossFade(clip.name);
			// Once mode lets the clip stop at its end, which ends the IsPlaying wait below.
			_animation.wrapMode = WrapMode.Once;
		} else {
			Debug.LogError(gameObject.name + " has no " + ObjectStatusHandler.Attack + " Animation!!!!!!!!!!!!!");
			// Without an Attack clip the coroutine ends at once and leaves wrap mode untouched.
			yield break;
		} // End of else
		
		while(_animation.IsPlaying(ObjectStatusHandler.Attack)) yield return null;
		
		_animation.wrapMode = WrapMode.Loop;
	}

	protected override IEnumerator PlayDeath () {
		AnimationClip clip = _animation.GetClip(ObjectStatusHandler.Death);
		if(clip != null) {
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Once;
		} else {
			// Without a Death clip it still falls through: IsPlaying is false, so wrap mode goes
			// straight back to Loop.
			Debug.LogError("There is no " + name + " Animation!!!!!!!!!!!!!");
		} // End of else
		
		while(_animation.IsPlaying(ObjectStatusHandler.Death)) yield return null;
			
		_animation.wrapMode = WrapMode.Loop;
	}
	
	/// <summary>
	/// After starting the clip, the coroutine waits while status stays Swim, so its end marks the
	/// switch to another state; SwimFast below works the same way.
	/// </summary>
	protected override IEnumerator PlaySwim () {
		AnimationClip clip = _animation.GetClip(ObjectStatusHandler.Swim);
		if(clip != null) {
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Loop;
		} else {
			Debug.LogError(name + "has no " + ObjectStatusHandler.Swim + " Animation!!!!!!!!!!!!!");
		} // End of else
		
		while(status == ObjectStatus.Swim) yield return null;
	}
	
	protected override IEnumerator PlaySwimFast () {
		AnimationClip clip = _animation.GetClip(ObjectStatusHandler.SwimFast);
		if(clip != null) {
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Loop;
		} else {
			Debug.LogError(name + "has no " + ObjectStatusHandler.SwimFast + " Animation!!!!!!!!!!!!!");
		} // End of else
		
		while(status == ObjectStatus.SwimFast) yield return null;
	}
	
	protected override IEnumerator PlayYes () {
		AnimationClip clip = _animation.GetClip(ObjectStatusHandler.Yes);
		if(clip != null) {
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Once;
		} else {
			Debug.LogError("There is no " + ObjectStatusHandler.Yes + " Animation!!!!!!!!!!!!!");
		} // End of else
		
		while(_animation.IsPlaying(ObjectStatusHandler.Yes)) yield return null;
		
		// Restores looping once the one-shot Yes clip has finished.
		_animation.wrapMode = WrapMode.Loop;
	}
} // End of SealifeStatusHandler class
} // End of namespace
