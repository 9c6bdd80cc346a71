// Stand-in for the Monster Blaster kit: GlobalGameStateManager, the saved game state's keys and the medal count.
using UnityEngine;

namespace MonsterBlaster
{
	/// <summary>
	/// The PlayerPrefs key names. GetTotalMedals counts the levels (six worlds of five) whose
	/// Key_MedalForLevel_ + number is set to a nonzero value.
	/// </summary>
	public class GlobalGameStateManager : MonoBehaviour
	{
		public const string Key_TotalGameTimePassed = "Key_TotalGameTimePassed";
		public const string Key_SoundEnabled = "Key_SoundEnabled";
		public const string Key_MedalForLevel_ = "Key_MedalForLevel_";
		const int LevelCount = 30;

		protected float totalGameTimePassed;

		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
		}

		public static int GetTotalMedals()
		{
			int medals = 0;
			for (int level = 1; level <= LevelCount; level++)
			{
				if (PlayerPrefs.GetInt(Key_MedalForLevel_ + level, 0) != 0) medals++;
			}
			return medals;
		}
	}
}
