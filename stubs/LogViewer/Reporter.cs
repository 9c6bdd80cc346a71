// Stand-in for the Unity Logs Viewer: Reporter, an in-game log list that collects the Debug logs and can be shown.
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// While enabled it takes the log callbacks: main-thread logs go straight into logs, logs of other
/// threads wait in threadedLogs for the subclass's Update to move them over. Nothing is drawn; DoShow only marks
/// the viewer as shown.
/// </summary>
public class Reporter : MonoBehaviour
{
	public class Log
	{
		public string condition;
		public string stacktrace;
		public LogType logType;
	}

	public class ShowProperties
	{
		public bool showReporter;
	}

	public ShowProperties showProperties = new ShowProperties();

	public List<Log> logs = new List<Log>();
	protected List<Log> threadedLogs = new List<Log>();

	/// <summary>Scene names by build index, filled as scenes are seen.</summary>
	protected string[] scenes = new string[32];

	protected float fps;
	protected string fpsText = "";
	protected float gcTotalMemory;
	protected float lastUpdate;
	protected float lastUpdate2;

	/// <summary>How many of the last logs the list shows, and the first one shown.</summary>
	public int numOfVisibleLogs = 20;
	protected int startIndex;

	/// <summary>The thread that enabled the viewer; its logs come through CaptureLog.</summary>
	protected Thread mainThread;

	protected virtual void OnEnable()
	{
		mainThread = Thread.CurrentThread;
		Application.RegisterLogCallback(CaptureLog);
		Application.RegisterLogCallbackThreaded(CaptureLogThread);
	}

	protected virtual void OnDisable()
	{
		Application.RegisterLogCallback(null);
		Application.RegisterLogCallbackThreaded(null);
	}

	protected virtual void Start()
	{
		lastUpdate = Time.realtimeSinceStartup;
		lastUpdate2 = Time.realtimeSinceStartup;
	}

	protected virtual void Update()
	{
	}

	public void DoShow()
	{
		showProperties.showReporter = true;
	}

	protected void calculateStartIndex()
	{
		startIndex = Mathf.Max(0, logs.Count - numOfVisibleLogs);
	}

	protected void AddLog(string condition, string stacktrace, LogType type)
	{
		Log log = new Log();
		log.condition = condition;
		log.stacktrace = stacktrace;
		log.logType = type;
		logs.Add(log);
	}

	protected void CaptureLog(string condition, string stacktrace, LogType type)
	{
		AddLog(condition, stacktrace, type);
	}

	protected void CaptureLogThread(string condition, string stacktrace, LogType type)
	{
		if (Thread.CurrentThread == mainThread)
		{
			return;
		}
		Log log = new Log();
		log.condition = condition;
		log.stacktrace = stacktrace;
		log.logType = type;
		lock (threadedLogs)
		{
			threadedLogs.Add(log);
		}
	}
}
