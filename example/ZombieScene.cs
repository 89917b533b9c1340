/*
 * Registers one prefab factory per zombie kind, two training dummies, the training countdown
 * dialog and the Training scene builder, and places the mission's spawner, director and barrel. A
 * zombie is a BaseZombie root with a given speed and six child box colliders. The Training builder
 * reuses the mission's player and HUD, hides the dummy anchors at BiaHideY, and hands
 * TrainingHandler the dummy prefabs loaded by the paths registered here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // Host builders: zombie prefabs, WalkerSpawner/Director objects, the Training scene.
    public static class ZombieScene
    {
        // Where the dummies hide (Bia drops them to this height and raises them to y 0).
        const float BiaHideY = -6.64f;

        public static void Register()
        {
            // The two arrays are paired by index: Skinner, the second name, gets 1.6. They must
            // stay the same length, because a shorter speeds array throws when indexed inside the
            // loop.
            string[] zombies = { "Walker", "Skinner", "Creeper", "Swat", "Boomer", "Witcher", "Nemesis" };
            float[] speeds = { 1.0f, 1.6f, 0.7f, 0.9f, 0.8f, 1.0f, 0.8f };
            for (int i = 0; i < zombies.Length; i++)
            {
                // Copying into loop-body locals gives each factory lambda its own name and speed.
                string name = zombies[i];
                float speed = speeds[i];
                Engine.RegisterPrefab("Misc/" + name, () => Zombie(name, speed));
            }
            Engine.RegisterPrefab("Training/BiaSoldier", () => Bia("BiaSoldier"));
            Engine.RegisterPrefab("Training/BiaCivilian", () => Bia("BiaCivilian"));
            Engine.RegisterPrefab("UI/DialogTrainingCountDown", CountDownDialog);
            Engine.RegisterScene("Training", Training);
        }

        // Called by the mission scene's builder: the WalkerSpawner with its spawn points, the Director, the flame barrel.
        public static void BuildMissionObjects(string mapName)
        {
            GameObject goSpawner = Build.Go("WalkerSpawner");
            Transform[] points = new Transform[3];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = Build.Go("SpawnPoint" + i, goSpawner.transform).transform;
                // For i of 0, 1 and 2, the points sit at x of -4, 0 and 4 at z 14. LookAt then
                // turns each one towards the world origin.
                points[i].position = new Vector3(-4 + 4 * i, 0, 14);
                points[i].LookAt(Vector3.zero);
            }
            goSpawner.AddComponent<WalkerSpawner>().spawnPoints = points;

            Build.Go("Director").AddComponent<Director>();

            GameObject barrel = Build.Go("FlameBarrel");
            barrel.transform.position = new Vector3(2.5f, 0, 9);
            // The centre is raised by half the height, so the 1-unit-tall box rests on y 0 instead
            // of sinking halfway into it.
            BoxCollider col = barrel.AddComponent<BoxCollider>();
            col.center = new Vector3(0, 0.5f, 0);
            col.size = new Vector3(0.6f, 1, 0.6f);
            barrel.AddComponent<MeshRenderer>();
            barrel.AddComponent<FlameBarrel>();
        }

        // A zombie: BaseZombie on the root, a collider per Constants.HitLimp part as a direct child.
        static GameObject Zombie(string name, float speed)
        {
            GameObject go = Build.Go(name);
            go.AddComponent<BaseZombie>().speed = speed;
            Part(go, "Head", new Vector3(0, 1.6f, 0), new Vector3(0.3f, 0.3f, 0.3f));
            Part(go, "Body", new Vector3(0, 1.1f, 0), new Vector3(0.5f, 0.7f, 0.3f));
            Part(go, "LeftHand", new Vector3(-0.35f, 1.15f, 0), new Vector3(0.15f, 0.6f, 0.15f));
            Part(go, "RightHand", new Vector3(0.35f, 1.15f, 0), new Vector3(0.15f, 0.6f, 0.15f));
            Part(go, "LeftLeg", new Vector3(-0.13f, 0.38f, 0), new Vector3(0.2f, 0.76f, 0.2f));
            Part(go, "RightLeg", new Vector3(0.13f, 0.38f, 0), new Vector3(0.2f, 0.76f, 0.2f));
            return go;
        }

        static void Part(GameObject zombie, string name, Vector3 pos, Vector3 size)
        {
            GameObject part = Build.Go(name, zombie.transform);
            // Only the parts go on the dynamic_object layer; the root keeps its default layer.
            part.layer = LayerMask.NameToLayer("dynamic_object");
            part.transform.localPosition = pos;
            // The collider keeps its default centre, so each box is centred on the part's local
            // position.
            part.AddComponent<BoxCollider>().size = size;
        }

        static GameObject Bia(string name)
        {
            GameObject go = Build.Go(name);
            BoxCollider col = go.AddComponent<BoxCollider>();
            col.center = new Vector3(0, 1, 0);
            col.size = new Vector3(0.8f, 2, 0.2f);
            // The kinematic Rigidbody lets the dummy be moved by code without physics forces
            // acting on it. Its collider spans y 0 to 2.
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<Bia>();
            return go;
        }

        static GameObject CountDownDialog()
        {
            GameObject go = Build.Go("DialogTrainingCountDown");
            DialogTrainingCountDown dialog = go.AddComponent<DialogTrainingCountDown>();
            Build.Txt("Title", go.transform, "Next free training in");
            dialog.countDownTime = Build.Cx("CountDownTime", go.transform);
            dialog.btnOK = Build.Btn("btnOK", go.transform);
            Build.Txt("Text", dialog.btnOK.transform, "OK");
            dialog.btnWatchVideo = Build.Btn("btnWatchVideo", go.transform);
            Build.Txt("Text", dialog.btnWatchVideo.transform, "Watch a video to train");
            return go;
        }

        // The Training scene: the mission's player and HUD, dummy nubs in a row ahead, the TrainingHandler.
        static void Training()
        {
            MissionScene.BuildPlayerAndHud();
            // Training starts at once: no tap-to-start.
            IngameHUD.Ins.Tuts.gameObject.SetActive(false);
            GameObject goNubs = Build.Go("Nubs");
            Transform[] nubs = new Transform[5];
            for (int i = 0; i < nubs.Length; i++)
            {
                nubs[i] = Build.Go("Nub" + i, goNubs.transform).transform;
                // Five anchors at x of -6, -3, 0, 3 and 6 and z 12, all at the hidden height.
                nubs[i].position = new Vector3(-6 + 3 * i, BiaHideY, 12);
            }
            TrainingHandler handler = Build.Go("TrainingHandler").AddComponent<TrainingHandler>();
            handler.nubs = nubs;
            // The dummy prefabs are loaded by the same paths that Register gives their factories.
            handler.biaSoldier = Resources.Load<GameObject>("Training/BiaSoldier");
            handler.biaCivilian = Resources.Load<GameObject>("Training/BiaCivilian");
        }
    }
}
