/*
 * Adds beetle-specific animation playback on top of ObjectStatusHandler, all through the shared
 * _animation component. Start finds this object's BeetleData by matching the GameObject name
 * against BeetlesXmlParser's list. It then sets clip speeds: fixed half speed for idle_01 and
 * Attack, and speeds from the data for Walk and RunFast. The overrides pick idle clips by index,
 * play the attack clip once and restore looping, and loop the wing stroke for three seconds before
 * returning to idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GartaLin;

namespace BeetlesApp
{
	public class BeetlesStatusHandler : ObjectStatusHandler 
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
	
	protected override void Start()
	{
		base.Start();
		
		// Every entry in this list is cast to BeetleData once its name matches, so the parser must
		// hold beetle entries. The first entry whose Name equals this GameObject's name is used.
		List<BaseXmlParser._XmlData> dataList = BeetlesXmlParser.Instance.DataList;
			
		BeetlesXmlParser.AnimationSpeed aniSpeed = null;
		for(int i=0; i<dataList.Count; i++)
		{
			if(dataList[i].Name == gameObject.name)
			{
				aniSpeed = ((BeetlesXmlParser.BeetleData)dataList[i]).AniSpeed;
				break;
			}
		}
		
		// After this error aniSpeed stays null, so the Walk and RunFast clips below keep their
		// speed.
		if(aniSpeed == null)
		{
			UnityEngine.Debug.LogError("Fail to find AnimalData!!!!!, this.gameObject.name:" + this.gameObject.name);
		}

		// The idle check and speed use the literal "idle_01", which is the clip PlayIdle picks by
		// default. Attack also gets a fixed speed of 0.5, independent of the XML data.
		if(_animation["idle_01"] == null)
		{
			UnityEngine.Debug.LogWarning("This GameObject(" + this.gameObject.name 
			                             + ") has not " + ObjectStatusHandler.Idle + " animation");
		}
		else
		{
			_animation["idle_01"].speed = 0.5f;
		}
		
		if(_animation[ObjectStatusHandler.Attack] == null)
		{
			UnityEngine.Debug.LogWarning("This GameObject(" + this.gameObject.name 
			                             + ") has not " + ObjectStatusHandler.Attack + " animation");
		}
		else
		{
			_animation[ObjectStatusHandler.Attack].speed = 0.5f;
		}
		
		if(_animation[ObjectStatusHandler.Walk] == null)
		{
			UnityEngine.Debug.LogWarning("This GameObject(" + this.gameObject.name + ") has not Walk animation");
		}
		else if(aniSpeed != null)
		{
			_animation[ObjectStatusHandler.Walk].speed = aniSpeed.Walk;
		}
		
		if(_animation[ObjectStatusHandler.RunFast] == null)
		{
			UnityEngine.Debug.LogWarning("This GameObject(" + this.gameObject.name + ") has not RunFast animation");
		}
		else if(aniSpeed != null)
		{
			_animation[ObjectStatusHandler.RunFast].speed = aniSpeed.RunFast;
		}
	}
	
	protected override void Update()
	{
		base.Update();
	}

	protected override void PlayIdle(int index=0) // override
	{
		// The default index 0 maps to idle_01. Other values are kept as given, so 2 builds
		// "idle_02". The debug-only range check logs an empty error for values outside 1..2, but
		// the clip lookup still runs.
		if(index == 0)
		{
			index = 1;
		}
		
		if(Debug.isDebugBuild == true)
		{
			if(index < 1 || index > 2)
			{
				UnityEngine.Debug.LogError("");
			}
		}
		
		string clipName = "idle_0" + index;
		AnimationClip clip = _animation.GetClip(clipName);
		if(clip != null)
		{
			_animation.CrossFade(clip.name);
			// Looping is set after the cross-fade starts, so idle keeps repeating until another
			// clip replaces it.
			_animation.wrapMode = WrapMode.Loop;
		}
		else
		{
			UnityEngine.Debug.LogError(this.gameObject.name + "has no " + clipName +" Animation!!!!!!!!!!!!!");
		}
	}
	
	protected override void AddPlayIdle(int index=0) // override
	{
		// Unlike PlayIdle, this method silently replaces any index outside 1..2 with 1, including
		// the default 0.
		if(index < 1 || index > 2)
		{
			index = 1;
		}
		string clipName = "idle_0" + index;
		AnimationClip clip = _animation.GetClip(clipName);
		if(clip != null)
		{
			// The idle clip is queued to fade in over 0.2 seconds once the other clips complete,
			// rather than cutting them off.
			_animation.CrossFadeQueued(clipName, 0.2f, QueueMode.CompleteOthers);
			UnityEngine.Debug.Log("AddPlayIdel(), clipName:" + clipName);
		}
		else
		{
			UnityEngine.Debug.LogError("There is no " + clipName +" Animation!!!!!!!!!!!!!");
		}
	}
	
	protected override IEnumerator PlayAttack(int index=0) // override
	{
		AnimationClip clip = _animation.GetClip(ObjectStatusHandler.Attack);
		if(clip != null)
		{
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Once;
		}
		else
		{
			UnityEngine.Debug.LogError(this.gameObject.name + " has no " + ObjectStatusHandler.Attack +" Animation!!!!!!!!!!!!!");
		}

		// The coroutine polls once per frame until the attack clip stops. If the clip was missing,
		// IsPlaying is false at once and looping is restored immediately.
		while(_animation.IsPlaying(ObjectStatusHandler.Attack))
		{
			yield return null;
		}
		
		_animation.wrapMode = WrapMode.Loop;
	}

	protected override IEnumerator PlayWingStroke()
	{
		AnimationClip clip = _animation.GetClip(ObjectStatusHandler.WingStroke);
		if(clip != null)
		{
			_animation.CrossFade(clip.name);
			_animation.wrapMode = WrapMode.Loop;
		}
		else
		{
			UnityEngine.Debug.LogError(this.name + "has no " + ObjectStatusHandler.Eat +" Animation!!!!!!!!!!!!!");
		}
		// The wing stroke loops for three seconds. The wrap mode is then set to Once, and the
		// coroutine waits until the clip stops before calling PlayIdle() with its default index,
		// which plays idle_01.
		yield return new WaitForSeconds(3f);
		_animation.wrapMode = WrapMode.Once;
		while(_animation.IsPlaying(ObjectStatusHandler.WingStroke))
		{
			yield return null;
		}

		PlayIdle();
	}
}
}
