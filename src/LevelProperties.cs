/*
 * A ScriptableObject asset that holds per-level property entries, created from the
 * Level/Properties menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Level/Properties", order = 1)]
public class LevelProperties : ScriptableObject {
	
	public LevelProperty[] properties;
	
}
