/*
 * Fills the level HUD with the level number from the scene name and the medal bomb target from the
 * GameManager on the parent; base.Start is not called.
 */
using UnityEngine;

namespace MonsterBlaster {
    public class HUDlevelObjectivesEx : HUDlevelObjectives {
		
		protected override void Start () {
			int bombUseForMedal = 	((GameManager) transform.parent.GetComponent(typeof(GameManager))).bombUseForMedal;
			string levelName = Application.loadedLevelName;
	        levelName = levelName.Replace("Level", string.Empty);
			// int.Parse drops leading zeros, so "Level03" shows "3".
			transform.FindChild("lnOut").GetComponent<TextMesh>().text = string.Empty + int.Parse(levelName);
			transform.FindChild("mdOut").GetComponent<TextMesh>().text = bombUseForMedal.ToString();
		}
		
		protected override void Update () {
			base.Update();
		}
    }
}
