/*
 * Carries one shot's damage, raycast hit and optional tagged data to hit handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitInfo
{
	public static string bulletForce = "bulletForce";
	public static string hitZombie = "hitZombie";

	public float damage;
	public RaycastHit rayCastInfo;
	public Dictionary<string, object> tagData;
}
