/*
 * Extends the log reporter so that a circle gesture opens it, and replaces its per-frame update.
 * The update refreshes the fps and GC memory figures and records each loaded scene's name once. It
 * also drains logs queued by other threads under a lock and re-registers both log callbacks once a
 * second.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

namespace LogReporter
{
	public class ReporterEx : Reporter
	{
		#region new
		protected override void OnEnable()
		{
			base.OnEnable();
			// Paired with the removal in OnDisable, so a disabled reporter no longer reacts to
			// circle gestures.
			IT_GestureEx.onCircleGestureE += OnCircleGesture;
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			IT_GestureEx.onCircleGestureE -= OnCircleGesture;
		}

		protected override void Start ()
		{
			base.Start();
		}

		protected override void Update()
		{
			// Update fps data
			fpsText = fps.ToString("0.000");
	   		
			// Update memory data
			gcTotalMemory = GC.GetTotalMemory(false) / 1048576.0f;
			  
			// Update scene index
			if (Application.loadedLevel >= 0)
			{
				// Caches the scene name under its build index the first time that scene is seen.
				// Memory above is bytes divided by 1024*1024, giving MB.
				if (string.IsNullOrEmpty(scenes[Application.loadedLevel]))
				{
					scenes[Application.loadedLevel] = Application.loadedLevelName;
				}
			}
	   		
			// Calculate fps
			float delta = Time.realtimeSinceStartup - lastUpdate;
			// fpsText is formatted before this line, so the shown figure is always the previous
			// frame's value.
			fps = 1.0f / delta;
			lastUpdate = Time.realtimeSinceStartup;
			   
			// 计算下标
			calculateStartIndex();
	   		
			// 处理另一线程的日志
			if (threadedLogs.Count > 0)
			{
				// Other threads append to this list, so the logs are replayed through AddLog in
				// list order and cleared while the lock is still held; none can be added between
				// the replay and the clear.
				lock (threadedLogs)
				{
					for (var i = 0; i < threadedLogs.Count; ++i)
					{
						var log = threadedLogs[i];
						AddLog(log.condition, log.stacktrace, log.logType);
					}
	   		   
					// 清空另一线程日志List
					threadedLogs.Clear();
				}
			}
			  
	   		// 每隔1秒，设置该回调监听所有线程的日志
			float delta2 = Time.realtimeSinceStartup - lastUpdate2;
			if (delta2 > 1)
			{
				lastUpdate2 = Time.realtimeSinceStartup;
			    
				// 监听主线程
				Application.RegisterLogCallback(CaptureLog);
				// 监听所有线程
				Application.RegisterLogCallbackThreaded(CaptureLogThread);
			}
		}
		
		void OnCircleGesture(int gestureCount)
		{
			Debug.LogWarning("OnCircleGestureE(), gestureCount:"+gestureCount);
			
			if( showProperties.showReporter == false )
				DoShow();
		}
		#endregion
	}
}
