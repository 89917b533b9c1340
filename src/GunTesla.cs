/*
 * Drives a continuous beam weapon. The trigger methods only set a flag. Each frame while the flag
 * is set, the gun drains a single energy pool and casts a ray from the screen centre that skips
 * the player layer. Any zombie on the dynamic-object layer that the ray hits takes damage scaled
 * by frame time, and the line is drawn from the barrel. Zombie components are cached per root
 * object. The line is hidden on any frame it was not drawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class GunTesla : BaseGun
{

    public LineRenderer teslaLine;
    public Transform overrideBarrel;

    private bool isPullingTrigger = false;
    private float bulletEnergy = 5.0f;
    private int collideLayer;
    private int layerDynamicObj;
    private Dictionary<GameObject, BaseZombie> dicGOBaseZombie = new Dictionary<GameObject, BaseZombie>();
    void Awake()
    {
        BaseAwake();

        this.reloadLen = 2.5f;
        this.offset = new Vector3(0.03f, -1.56f, 0);
        this.showDownLen = 0.625f;
    }

    // Use this for initialization
    void Start()
    {
        BaseStart();
        // Inverts the player bit so the raycast tests every layer except player and cannot stop on
        // the shooter.
        collideLayer = ~LayerMask.GetMask(new string[] { "player" });
        layerDynamicObj = LayerMask.NameToLayer("dynamic_object");
    }

    public override void PullTrigger()
    {
        isPullingTrigger = true;
    }

    public override void ReleaseTrigger()
    {
        isPullingTrigger = false;
    }

    public override bool PerformShowDown()
    {
        return true;
    }

    public override void PerformShowUp()
    {
        this.animator.SetTrigger("TriggerShowWeapon");
    }

    #region x Event
    //Model: m4a1

    public void OnAnimReloadClipOut()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.M4A1_ReloadClipOut.ToString(), false);
    }

    public void OnAnimReloadClipIn()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.M4A1_ReloadClipIn.ToString(), false);
    }

    public void OnAnimReloadDeploy()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.M4A1_ReloadDeploy.ToString(), false);
    }
    #endregion

    // Update is called once per frame
    void Update()
    {
        //test
        if (Input.GetKeyDown(KeyCode.F))
        {
            PullTrigger();
        }

        if (Input.GetKeyUp(KeyCode.F))
        {
            ReleaseTrigger();
        }

        bool isRendering = false;
        if (isPullingTrigger)
        {
			bulletEnergy -= Time.deltaTime;

            // Clamped at zero. Starting from 5.0, the beam runs for 5 seconds of total holding,
            // for example 250 frames at 0.02 s each, and then stays off.
            bulletEnergy = Mathf.Max(0.0f, bulletEnergy);
            if (bulletEnergy > 0.0f)
            {
                isRendering = true;
                teslaLine.gameObject.SetActive(true);
                Ray ray = Camera.main.ScreenPointToRay(new Vector3(Camera.main.pixelWidth * 0.5f, Camera.main.pixelHeight * 0.5f,0));

                RaycastHit hit = new RaycastHit();

                // The return value is ignored. On a miss, hit keeps its default with a null
                // collider, which the next condition rejects.
                Physics.Raycast(ray, out hit, 100.0f, collideLayer);
                if (hit.collider != null && hit.collider.gameObject.layer == layerDynamicObj)
                {
                    BaseZombie baseZombie = GetBaseZombieFrom(hit.collider.transform.root.gameObject);
                    // 50 damage for each second the beam touches.
                    if (baseZombie != null) baseZombie.OnHitByTesla(50.0f * Time.deltaTime);
                }
				// The drawn end is always 5 units along the ray, regardless of the hit point.
				// Damage reaches up to 100 units.
				Vector3 hitEnd = ray.origin + ray.direction * 5;

                teslaLine.SetPosition(1, hitEnd);
                teslaLine.SetPosition(0, overrideBarrel.position);
            }
        }

        // True when the trigger is released or energy has reached zero.
        if (!isRendering)
        {
            teslaLine.gameObject.SetActive(false);
        }
    }

    private BaseZombie GetBaseZombieFrom(GameObject gameObject)
    {
        if (dicGOBaseZombie.ContainsKey(gameObject))
        {
            return dicGOBaseZombie[gameObject];
        }
        else
        {
            BaseZombie baseZombie = gameObject.GetComponent<BaseZombie>();
            // A null result is cached too, so a dynamic object without BaseZombie is searched only
            // once.
            dicGOBaseZombie.Add(gameObject, baseZombie);
            return baseZombie;
        }
    }

}
