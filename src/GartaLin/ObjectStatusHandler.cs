/*
 * Drives a creature's legacy Animation component from an ObjectStatus value. Awake caches the
 * Animation, records its clip names and makes sure there is an AudioSource. Setting Status stops
 * the audio and every coroutine that was started by name, then either cross-fades to a looping
 * clip or starts a one-shot coroutine and queues a follow-up clip. One-shot clips are idle, flying
 * or sleep. Each one-shot coroutine switches the wrap mode to Once, waits until its clip stops
 * playing, and then restores Loop. OnEnable resets the status to Idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GartaLin {
public class ObjectStatusHandler : MonoBehaviour {

	/// <summary>
	/// Fly01 and Fly02 select the clips fly_01 and fly_02. WalkBack, Swim, SwimFast, WingStroke and
	/// Yes start coroutines that do nothing here. Sleep calls an empty method. None of them touch
	/// the animation, so the current clip keeps playing.
	/// </summary>
	public enum ObjectStatus {
		Idle = 0,
		Roar = 1,
		Walk = 2,
		WalkBack = 3,
		Run = 4,
		FlyStart = 5,	// Flying start
		Flying = 6,		// Flying loop
		Fly01 = 7,		// Flying loop
		Fly02 = 8,		// Flying loop
		FlyEnd = 9,		// Flying end
		Attack = 10,
		Attack01 = 11,
		Attack02 = 12,
		Attack03 = 13,
		Injured = 14,
		Death = 15,
		Sleep = 16,
		Eat = 17,
		Swim = 18,
		SwimFast = 19,
		Yes = 20,
		WingStroke = 21,
	}
	protected ObjectStatus status;

	// Animation
	public static string StandPose = "stand_pos";
	public static string Idle = "idle";
	public static string Eat = "idle_eat";
	public static string Walk = "walk";
	public static string WalkBack = "walk_back";
	public static string RunFast = "run_fast";
	public static string Run = "run";
	public static string TurnRight = "turn_right";
	public static string TurnLeft = "turn_left";
	public static string Death = "death";
	public static string Attack01 = "attack_01";
	public static string Attack02 = "attack_02";
	public static string Attack03 = "head_kick";
	public static string Attack03_1 = "butting_heads";
	public static string Roar = "roar";
	public static string Injured = "injured";
	public static string Surprised = "surprised";
	public static string Sleep = "sleep";
	public static string Yes = "yes";
	public static string No = "no";
	public static string Ducking = "ducking";
	public static string Swim = "move";
	public static string SwimFast = "move_2";
	public static string FlyStart = "fly_start";
	public static string FlyEnd = "fly_end";
	public static string Attack = "attack";
	public static string WingStroke = "fly";

	/// <summary>
	/// Filled in Awake with the name of each animation state on the Animation component.
	/// </summary>
	[HideInInspector]
	public List<string> AnimNameList = new List<string>();

	protected Animation _animation = null;
	public AudioClip roarAudioClip = null;
	protected AudioSource audioSource = null;

	public ObjectStatus Status {
		set {
			Debug.LogWarning("ObjectStatusHandler.Status:" + value);
			status = value;

			// Stopping the audio here means a new status cuts off a roar sound that is still
			// playing.
			audioSource.Stop();
			
			// This must run before the new coroutine starts. Otherwise a previous one-shot
			// coroutine could still reset the wrap mode to Loop after the new clip begins.
			StopAllCoroutine();
			if (status == ObjectStatus.Idle) {
				PlayIdle();
			} else if (status == ObjectStatus.Roar) {
				StartCoroutine("PlayRoar");
				// The queued idle clip starts once the roar clip finishes.
				AddPlayIdle();
			} else if (status == ObjectStatus.Walk) {
				PlayWalk();
			} else if (status == ObjectStatus.WalkBack) {
				StartCoroutine("PlayWalkBack");
			} else if (status == ObjectStatus.Run) {
				PlayRun();
			} else if (status == ObjectStatus.FlyStart) {
				StartCoroutine("PlayFlyStart");
				// Queues fly_01 specifically, so takeoff always continues into that loop.
				AddPlayFlying(1);
			} else if (status == ObjectStatus.Flying) {
				PlayFlying();
			} else if (status == ObjectStatus.Fly01) {
				PlayFlying(1);
			} else if (status == ObjectStatus.Fly02) {
				PlayFlying(2);
			} else if (status == ObjectStatus.FlyEnd) {
				StartCoroutine("PlayFlyEnd");
				AddPlayIdle();
			} else if (status == ObjectStatus.Swim) {
				StartCoroutine("PlaySwim");
			} else if (status == ObjectStatus.SwimFast) {
				StartCoroutine("PlaySwimFast");
			} else if (status == ObjectStatus.Attack) {
				StartCoroutine("PlayAttack", 0);
				AddPlayIdle();
			} else if (status == ObjectStatus.Attack01) {
				StartCoroutine("PlayAttack", 1);
				AddPlayIdle();
			} else if (status == ObjectStatus.Attack02) {
				StartCoroutine("PlayAttack", 2);
				AddPlayIdle();
			} else if (status == ObjectStatus.Attack03) {
				StartCoroutine("PlayAttack", 3);
				AddPlayIdle();
			} else if (status == ObjectStatus.Injured) {
				StartCoroutine("PlayInjured");
				AddPlayIdle();
			} else if (status == ObjectStatus.Death) {
				StartCoroutine("PlayDeath");
				// Death is followed by the sleep clip rather than idle.
				AddPlaySleep();
			} else if (status == ObjectStatus.Sleep) {
				PlaySleep();
			} else if (status == ObjectStatus.Eat) {
				StartCoroutine("PlayEat");
				AddPlayIdle();
			} else if (status == ObjectStatus.WingStroke) {
				StartCoroutine("PlayWingStroke");
				AddPlayIdle();
			} else if (status == ObjectStatus.Yes) {
				StartCoroutine("PlayYes");
				AddPlayIdle();
			} else {
				Debug.LogError(string.Empty);
			}
		}
	}
	protected virtual void Awake() {
		_animation = GetComponent<Animation>();
		if (_animation == null) {
			Debug.LogError("There is no Animation");
		}
		if (_animation.GetClipCount() > 0) {
			// Iterating an Animation yields its AnimationState objects.
			foreach (AnimationState state in _animation) {
				AnimNameList.Add(state.name);
			}
		} else {
			Debug.LogError(string.Empty);
		}

		audioSource = GetComponent<AudioSource>();	// Remove AudioSource
		if (audioSource == null) {
			// An AudioSource is added only when none is present, so the component always has one
			// to play roars through.
			audioSource = gameObject.AddComponent<AudioSource>();
		} else {
			Debug.LogError("Remove AudioSource");
		}
		if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
			// A panLevel of 0 plays the sound in 2D in these three modes. ARUserDefined keeps the
			// default.
			audioSource.panLevel = 0f;
		} else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode) {
			audioSource.panLevel = 0f;
		} else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode) {
			audioSource.panLevel = 0f;
		}
	}
	protected virtual void OnEnable() {
		// Awake has already run by the time OnEnable is called, so audioSource exists when the
		// setter stops it.
		Status = ObjectStatus.Idle;
	}
	protected virtual void OnDisable() {
		if (audioSource.isPlaying) {
			audioSource.Stop();
		}
	}
	protected virtual void Start() {
	}
		
	// Update is called once per frame
	protected virtual void Update () {
	}

	/// <summary>
	/// StopCoroutine with a string only stops coroutines that were started with that string. This
	/// is why the setter starts them by name.
	/// </summary>
	protected virtual void StopAllCoroutine() {
		StopCoroutine("PlayRoar");
		StopCoroutine("PlayWalkBack");
		StopCoroutine("PlayFlyStart");
		StopCoroutine("PlayFlyEnd");
		StopCoroutine("PlaySwim");
		StopCoroutine("PlaySwimFast");
		StopCoroutine("PlayAttack");
		StopCoroutine("PlayInjured");
		StopCoroutine("PlayDeath");
		StopCoroutine("PlayEat");
		StopCoroutine("PlayWingStroke");
		StopCoroutine("PlayYes");
	}
	protected virtual void PlayIdle(int index = 0) {
		if (index == 0) {
			// Random.Range with ints excludes the upper bound, so 0 becomes 1, 2 or 3. Any other
			// index is used as given.
			index = Random.Range(1, 4);
		}
		// The range check only logs, and only in debug builds. An index of 5 still looks up
		// idle_05 and then reports it missing.
		if (Debug.isDebugBuild) {
			if (index < 1 || index > 3) {
				Debug.LogError(string.Empty);
			}
		}
		// For example, index 2 gives the clip name idle_02.
		string animation_idle = "idle_0" + index;
		AnimationClip clip = _animation.GetClip(animation_idle);
		if (clip != null) {
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Loop;
		} else {
			Debug.LogError(name + "has no " +  animation_idle + " Animation!!!!!!!!!!!!!");
		}
	}
	/// <summary>
	/// Unlike PlayIdle, any index outside 1 to 3, including 0, is replaced with a random one.
	/// </summary>
	protected virtual void AddPlayIdle(int index = 0) {
		if (index < 1 || index > 3) {
			index = Random.Range(1, 4);
		}
		string animation_idle = "idle_0" + index;
		AnimationClip clip = _animation.GetClip(animation_idle);
		if (clip != null) {
			// The clip waits for the clips already playing to finish, then fades in over 0.5
			// seconds.
			_animation.CrossFadeQueued(animation_idle, 0.5f);
		} else {
			Debug.LogError("There is no " +  animation_idle + " Animation!!!!!!!!!!!!!");
		}
	}

	protected virtual void PlayWalk() {
		AnimationClip clip = _animation.GetClip(Walk);
		if (clip != null) {
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Loop;
		} else {
			Debug.LogError("There is no " +  name + " Animation!!!!!!!!!!!!!");
		}
	}

	protected virtual IEnumerator PlayWalkBack() {
		yield return null;
	}

	protected virtual void PlayRun() {
		// The Run status plays the run_fast clip, not the run clip.
		AnimationClip clip = _animation.GetClip(RunFast);
		if (clip != null) {
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Loop;
		} else {
			Debug.LogError(name + "has no " +  RunFast + " Animation!!!!!!!!!!!!!");
		}
	}

	protected virtual void PlayFlying(int index = 0) {
		if (index < 1 || index > 2) {
			// An index outside 1 to 2 becomes 1 or 2, which selects fly_01 or fly_02.
			index = Random.Range(1, 3);
		}
		string clipName = "fly_0" + index;
		AnimationClip clip = _animation.GetClip(clipName);
		if (clip != null) {
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Loop;
		} else {
			Debug.LogError("There is no " +  clipName + " Animation!!!!!!!!!!!!!");
		}
	}
	protected virtual IEnumerator PlayFlyStart() {
		AnimationClip clip = _animation.GetClip(FlyStart);
		if (clip != null) {
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Once;
		} else {
			Debug.LogError(gameObject.name + " has no " +  FlyStart + " Animation!!!!!!!!!!!!!");
		}
		// Polls once per frame. If the clip is missing, IsPlaying is false and the loop exits at
		// once.
		while (_animation.IsPlaying(FlyStart)) {
			yield return null;
		}
		// Restoring Loop lets the flying clip queued by the setter loop.
		_animation.wrapMode = WrapMode.Loop;
	}
	protected virtual void AddPlayFlying(int index = 0) {
		if (index < 1 || index > 2) {
			index = Random.Range(1, 3);
		}
		string clipName = "fly_0" + index;
		AnimationClip clip = _animation.GetClip(clipName);
		if (clip != null) {
			// No fade length is given here, so the library default is used.
			_animation.CrossFadeQueued(clipName);
		} else {
			Debug.LogError("There is no " +  clipName + " Animation!!!!!!!!!!!!!");
		}
	}
	protected virtual IEnumerator PlayFlyEnd() {
		AnimationClip clip = _animation.GetClip(FlyEnd);
		if (clip != null) {
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Once;
		} else {
			Debug.LogError(name + "has no " +  FlyEnd + " Animation!!!!!!!!!!!!!");
		}
		while (_animation.IsPlaying(FlyEnd)) {
			yield return null;
		}
		// Waits one frame more after the clip ends before setting Loop again.
		yield return null;
		_animation.wrapMode = WrapMode.Loop;
	}

	protected virtual IEnumerator PlaySwim() {
		yield return null;
	}
	protected virtual IEnumerator PlaySwimFast() {
		yield return null;
	}

	protected virtual IEnumerator PlayRoar() {
		Debug.Log("ObjectStatusHandler.PlayRoar()");
		AnimationClip clip = _animation.GetClip(Roar);
		if (clip != null) {
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Once;
		} else {
			Debug.LogError(gameObject.name + " has no " +  Roar + " Animation!!!!!!!!!!!!!");
		}
		// Plays roarAudioClip alongside the roar clip. If no clip is assigned, nothing is heard.
		audioSource.clip = roarAudioClip;
		audioSource.Play();
		while (_animation.IsPlaying(Roar)) {
			yield return null;
		}
		// The sound is stopped when the roar clip ends, even if the audio is longer.
		audioSource.Stop();
		_animation.wrapMode = WrapMode.Loop;
	}
	protected virtual IEnumerator PlayAttack(int index = 0) {
		// The Attack status passes 0, which gets a random index from 1 to 3.
		if (index < 1 || index > 3) {
			index = Random.Range(1, 4);
		}
		string clipName = Attack01;
		if (index == 1 || index == 2) {
			// For example, index 2 gives attack_02. Index 3 maps to the head_kick clip instead of
			// a numbered name.
			clipName = "attack_0" + index;
		} else if (index == 3) {
			clipName = Attack03;
		} else {
			Debug.LogError(string.Empty);
		}

		AnimationClip clip = _animation.GetClip(clipName);
		if (clip != null) {
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Once;
		} else {
			Debug.LogError(gameObject.name + " has no " +  clipName + " Animation!!!!!!!!!!!!!");
		}
		// The loop waits on clipName, the clip that was actually chosen, so it works for head_kick
		// as well.
		while (_animation.IsPlaying(clipName)) {
			yield return null;
		}
		_animation.wrapMode = WrapMode.Loop;
	}
	protected virtual IEnumerator PlayInjured() {
		AnimationClip clip = _animation.GetClip(Injured);
		if (clip != null) {
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Once;
		} else {
			Debug.LogError("There is no " +  name + " Animation!!!!!!!!!!!!!");
		}
		while (_animation.IsPlaying(Injured)) {
			yield return null;
		}
		_animation.wrapMode = WrapMode.Loop;
	}

	protected virtual IEnumerator PlayDeath() {
		AnimationClip clip = _animation.GetClip(Death);
		if (clip != null) {
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Once;
		} else {
			Debug.LogError("There is no " +  name + " Animation!!!!!!!!!!!!!");
		}
		while (_animation.IsPlaying(Death)) {
			yield return null;
		}
		// Loop is restored after the death clip so that the queued sleep clip loops.
		_animation.wrapMode = WrapMode.Loop;
	}
		
	protected virtual void AddPlaySleep() {
		Debug.Log("AddPlaySleep");
		AnimationClip clip = _animation.GetClip(Sleep);
		if (clip != null) {
			// Because the clip is queued, sleep starts only after the death clip completes.
			_animation.CrossFadeQueued(clip.name);
		} else {
			Debug.LogError("There is no " + Sleep + " Animation!!!!!!!!!!!!!");
		}
	}
	/// <summary>
	/// Empty, so setting Status to Sleep directly changes no clip.
	/// </summary>
	protected virtual void PlaySleep() {
	}

	protected virtual IEnumerator PlayEat() {
		AnimationClip clip = _animation.GetClip(Eat);
		if (clip != null) {
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Once;
		} else {
			Debug.LogError(name + "has no " +  Eat + " Animation!!!!!!!!!!!!!");
		}
		while (_animation.IsPlaying(Eat)) {
			yield return null;
		}
		_animation.wrapMode = WrapMode.Loop;
	}

	protected virtual IEnumerator PlayWingStroke() {
		yield return null;
	}

	/// <summary>
	/// Like the other empty coroutines, this yields once and ends. Because it is virtual, a
	/// subclass can supply a real clip.
	/// </summary>
	protected virtual IEnumerator PlayYes() {
		yield return null;
	}
}
}
