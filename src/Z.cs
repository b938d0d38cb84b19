/*
 * Named z depths for layering objects, from Effect at -5 to BG2 at 40, and Set, which moves an
 * object to a depth while keeping its x and y.
 */
using UnityEngine;

public class Z {
	public static readonly float Effect = -5;
	public static readonly float BattleItem  = -2;
	public static readonly float Hero = -1;
	public static readonly float Fairy = -1;
	public static readonly float EliteMob = 1;
	public static readonly float Mob  = 2;
	public static readonly float Tower = 5;
	public static readonly float Ground = 20;
	public static readonly float FinalBoss = 25;
	/// <summary>
	/// Has no initializer, so Boss is 0.
	/// </summary>
	public static readonly float Boss;
	public static readonly float BG1 = 30;
	public static readonly float BG2 = 40;

	public static Vector3 Set(GameObject obj, float value) {
		Vector3 position = obj.transform.position;
		position.z = value;
		obj.transform.position = position;
		// Returns the position as written, with the new z.
		return position;
	}
}
