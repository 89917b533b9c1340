/*
 * Explosive barrel that listens to the global gun-hit event and explodes when the hit ray struck
 * its own collider. The explosion spawns an effect, shakes the main camera, applies a force of 25
 * to every BaseZombie in the scene, plays a sound and hides the barrel. Two seconds later the
 * effect and the barrel are destroyed.
 */
using UnityEngine;

public class FlameBarrel : MonoBehaviour
{
    private Collider barrelCollider;
    private bool exploded;

    // Start is called before the first frame update
    void Start()
    {
        this.barrelCollider = this.GetComponent<Collider>();
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunHit.ToString(), OnGunHit);
    }
    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.GunHit.ToString(), OnGunHit);
    }

    void OnGunHit(object obj)
    {
        // exploded stays true during the two-second delay, so further hits on the collider that is
        // still present are ignored.
        if (exploded)
        {
            return;
        }
        HitInfo hitInfo = obj as HitInfo;
        if (hitInfo.rayCastInfo.collider != null && hitInfo.rayCastInfo.collider == barrelCollider)
        {
            GameObject exploFx = Instantiate(ResourceLoader.Ins.Load<Object>("Fx/FX_Explosion_gas", isCache: true)) as GameObject;
            exploFx.transform.position = this.transform.position;
            Camera.main.gameObject.GetComponent<CameraShake>().ShakeCamera(1.5f, 0.05f);
            var allZombies = GameObject.FindObjectsOfType<BaseZombie>();
            foreach (BaseZombie zombie in allZombies)
            {
                zombie.ApplyExplosion(this.transform.position, 25f);
            }
            this.exploded = true;
            SoundPlayer.Ins.playSound(Constants.ZCSound.GrenadeBoom.ToString(), false);
            this.GetComponent<Renderer>().enabled = false;
            Invoker.invoke(() =>
            {
                Destroy(exploFx);
                Destroy(this.gameObject);
            }, 2f);
        }
    }
}
