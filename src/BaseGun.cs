/*
 * Shared base for weapon components: it keeps the gun's stats, caches its Animator, owner and
 * barrel, and exposes virtual hooks such as PullTrigger, OnPressReload and PerformShowDown that
 * subclasses override, the base versions doing nothing or returning false. BaseAwake must run
 * before SetProperties or IsAnimating, since both use the cached animator. BaseStart takes the
 * parent as owner and a child named "Barrel" as the barrel. SetProperties overwrites the stats,
 * then calls OnFinishedSetGunProperties so subclasses can react.
 */
using UnityEngine;
using System;

public class BaseGun : MonoBehaviour {

	protected Action actionPullTrigger;
	protected Action actionReload;
	protected Action actionFinishShowDown;

	protected float damagePerShot = 10f;
	protected float fireRate = 1f;
	protected Animator animator;
	protected int clipSize;
	protected float showDownLen = 2.5f;
	protected float reloadLen = 2.5f;
	protected float accuracyPerShot = 1;
	protected float maxAccuracy = 38;
	protected Vector3 offset;
	protected float maxDistance = 100f;
	protected float reCoil = 1;
	protected Transform owner;
	protected Transform barrel;
	protected float reloadSpeed = 1.0f;

	public Vector3 GetOffset() {
		return offset;
	}

	public float GetFireRate() {
		return fireRate;
	}

	public float GetAnimShowDownLen() {
		return showDownLen;
	}

	public float GetAnimReloadLen() {
		// Scales the clip length by the speed factor, e.g. reloadLen 2.5 with reloadSpeed 2 gives
		// 1.25.
		return reloadLen / reloadSpeed;
	}

	public void BaseAwake()
	{
		animator = GetComponent<Animator>();
	}

	public void BaseStart() {
		owner = transform.parent;
		barrel = transform.Find("Barrel");
	}

	public void SetProperties(float dmg, float fRate, float acc, float reCoil, float baseReloadTime, float reloadTime, int clipSize) {
		// A reloadTime shorter than the base speeds the animation up, e.g. 2 / 1 = 2, and the
		// Animator parameter gets the same factor.
		reloadSpeed = baseReloadTime / reloadTime;
		animator.SetFloat("ReloadSpeed", reloadSpeed);
		this.damagePerShot = dmg;
		this.fireRate = fRate;
		this.maxAccuracy = acc;
		this.reCoil = reCoil;
		this.clipSize = clipSize;
		// Runs last so overrides see every new stat.
		OnFinishedSetGunProperties();
	}

	protected virtual void OnFinishedSetGunProperties() {
		
	}

	public void SetActionShowDownEnd(Action action) {
		actionFinishShowDown = action;
	}

	public virtual void PullTrigger() {
		
	}

	public virtual void ReleaseTrigger() {
		
	}

	public virtual void OnBulletOut() {

	}
	public virtual void OnPressReload() {

	}

	public virtual bool PerformShowDown() {
		return false;
	}

	/// <summary>
	/// Checks only layer 0 and compares short name hashes, so animID must be such a hash.
	/// </summary>
	public bool IsAnimating(int animID) {
		if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash == animID)
			return true;
		else
			return false;
	}

	public virtual void PerformShowUp() {
	}

	internal Transform GetBarrel()
	{
		return barrel;
	}
}
