/*
 * Wires up, all in code, an orbiting player, a shaking camera, an attack manager with electron and
 * energy-booster effector prefabs, a nucleus with two piece prefabs and a light ray. It then
 * drives them with held buttons, reported touches and frame waits. After each step it prints
 * either the player's state or the atom's state. Build keeps every piece in a field and hands
 * PlayClipEvents to the host as its afterFrame hook, so the animation events come from animator
 * flags rather than clips. Build must run before Play, since Play, the hook and both printers read
 * those fields.
 */
using System.Linq;
using TMPro;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// J9 and J10: the orbit player against the atom's attacks. The host plays the clips' events:
    /// ProduceLightRay while the light cue is set, PauseElectron then YeetElectron while an
    /// electron's Yeeting is set, MakeVulnerable 20 frames after TookDamage.
    /// </summary>
    public class OrbitScene
    {
        public Electron2D player;
        public CameraShaker shaker;
        public AttackManager attacks;
        public LightRay lightRay;
        public Nucleus2D nucleus;
        /// <summary>
        /// Frames counted toward the 20-frame damage delay in PlayClipEvents.
        /// </summary>
        int damageFrames;

        public static OrbitScene Build()
        {
            Host.Reset();
            var scene = new OrbitScene();
            var spinner = new GameObject("Player Spinner");
            GameObject playerObject = Host.Make("Player", spinner.transform, new Vector3(0, -2, 0));
            // The trigger flag makes EngineLoop.Touch send OnTriggerEnter2D, not
            // OnCollisionEnter2D, both to the player and to whatever touches it, because either
            // side's trigger is enough.
            playerObject.AddComponent<Collider2D>().isTrigger = true;
            Electron2D player = scene.player = playerObject.AddComponent<Electron2D>();
            player.playerSpinner = spinner.transform;
            // The player starts 2 below the spinner, which is the first of these four radii.
            player.orbitalRadii = new float[] { 2, 3, 4, 5 };
            player.lerpLimitBase = 0.5f;
            player.energyGainMod = 20;
            player.shiftCost = 10;
            player.rotateBase = 45;
            // Health starts at 1, so Play's Until(health == 2) waits for the first life gained.
            player.health = 1;
            player.anim = playerObject.AddComponent<Animator>();
            player.lifeObject = EngineLoop.Prefab("Life");
            player.lifeCounter = new GameObject("Life Counter").transform;
            player.energyText = new GameObject("Energy Text").AddComponent<TextMeshProUGUI>();
            // The camera object is also the shaker, and ShowPlayer prints its local position so
            // any shake shows up there.
            scene.shaker = player.cameraShaker = Host.Make("Camera", null, new Vector3(0, 0, -10)).AddComponent<CameraShaker>();
            scene.shaker.gameObject.AddComponent<Camera>();
            scene.shaker.shakeRange = 0.5f;
            player.shakeLength = 0.2f;
            player.shakeScale = 1;

            AttackManager attacks = scene.attacks = new GameObject("Attack Manager").AddComponent<AttackManager>();
            attacks.effectorRotator = new GameObject("Effector Rotator").transform;
            attacks.electronHolder = Host.Make("Electron Holder", attacks.effectorRotator, Vector3.zero).transform;
            attacks.energyHolder = new GameObject("Energy Holder").transform;
            attacks.rotateSpeed = 30;
            attacks.lightLimit = 8;
            attacks.electronLimit = 1;
            attacks.boostLimit = 2;
            attacks.lightAnim = new GameObject("Light").AddComponent<Animator>();
            attacks.electron = Effector("Electron", "Enemy", -1, 0);
            // ShowAtom reads a Rigidbody2D velocity from each thrown electron, and EngineLoop
            // moves bodies by that velocity.
            attacks.electron.AddComponent<Rigidbody2D>();
            EnemyElectron electron = attacks.electron.AddComponent<EnemyElectron>();
            electron.anim = attacks.electron.AddComponent<Animator>();
            electron.yeetForce = 5;
            electron.emitHolder = Host.Make("Emitter", attacks.electron.transform, Vector3.zero);
            // The emitter starts hidden, and ShowAtom counts the thrown electrons whose first
            // child is active.
            electron.emitHolder.SetActive(false);
            // Tagged Key so that Play can find a spawned booster with
            // FindGameObjectsWithTag("Key").
            attacks.energyBooster = Effector("Energy Booster", "Key", 0, 30);

            scene.nucleus = new GameObject("Nucleus").AddComponent<Nucleus2D>();
            scene.nucleus.nucleoids = new[] { EngineLoop.Prefab("Proton"), EngineLoop.Prefab("Neutron") };
            LightRay lightRay = scene.lightRay = new GameObject("Light Ray").AddComponent<LightRay>();
            lightRay.lightAnim = attacks.lightAnim;
            lightRay.lightSpeed = 3;
            lightRay.effectorControl = new GameObject("Effector Control").transform;
            lightRay.nucleus = scene.nucleus;
            lightRay.lightRays = new[] { Effector("Light Ray A", "Enemy", -1, 0), Effector("Light Ray B", "Enemy", -1, 0) };
            foreach (GameObject ray in lightRay.lightRays)
            {
                ray.AddComponent<Rigidbody2D>();
            }
            // Assigned last, once every field PlayClipEvents reads has been set.
            Host.afterFrame = scene.PlayClipEvents;
            return scene;
        }

        /// <summary>
        /// Makes a prefab with a trigger Collider2D and an EffectorPart, where a zero change turns
        /// the matching flag off. Effector("Energy Booster", "Key", 0, 30) gives affectsHealth
        /// false with healthChange 0, and affectsEnergy true with energyChange 30. The electron and
        /// both light rays get affectsHealth true with healthChange -1 and no energy effect.
        /// </summary>
        static GameObject Effector(string name, string tag, int healthChange, int energyChange)
        {
            GameObject prefab = EngineLoop.Prefab(name);
            prefab.tag = tag;
            prefab.AddComponent<Collider2D>().isTrigger = true;
            EffectorPart part = prefab.AddComponent<EffectorPart>();
            part.affectsHealth = healthChange != 0;
            part.healthChange = healthChange;
            part.affectsEnergy = energyChange != 0;
            part.energyChange = energyChange;
            return prefab;
        }

        void PlayClipEvents()
        {
            // The flag is checked after every frame, so ProduceLightRay runs on each frame that
            // ReadytoFire still reads true.
            if (attacks.lightAnim.GetBool("ReadytoFire"))
            {
                lightRay.ProduceLightRay();
            }
            // The light rays share the Enemy tag, so only objects carrying an EnemyElectron pass
            // this filter.
            foreach (EnemyElectron electron in GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<EnemyElectron>()).Where(e => e != null))
            {
                // A Yeeting electron that still has a parent gets PauseElectron, and one with no
                // parent gets YeetElectron. Which event fires therefore depends on whether the
                // electron has been detached yet.
                if (electron.anim.GetBool("Yeeting") && electron.transform.parent != null)
                {
                    electron.PauseElectron();
                }
                else if (electron.anim.GetBool("Yeeting"))
                {
                    electron.YeetElectron();
                }
            }
            // Because of the short-circuit and the pre-increment, only frames with TookDamage set
            // are counted. The 20th such frame calls MakeVulnerable and resets the count. If the
            // flag clears earlier, the count is kept and carries over to the next hit.
            if (player.anim.GetBool("TookDamage") && ++damageFrames == 20)
            {
                damageFrames = 0;
                player.MakeVulnerable();
            }
        }

        public void Play()
        {
            Host.Frames(1);
            ShowPlayer("first frame");
            Host.Hold("Fire1", 1);
            ShowPlayer("Fire1 with too little energy");
            // The waits between presses leave time for energy to build and for each glide between
            // rings to finish before the printout.
            Host.Frames(25);
            Host.Hold("Fire1", 1);
            Host.Frames(30);
            ShowPlayer("Fire1 glides out a ring");
            // Three more Fire1 presses, each followed by 40 frames, step the player through the
            // rings listed in orbitalRadii.
            for (int i = 0; i < 3; i++)
            {
                Host.Hold("Fire1", 1);
                Host.Frames(40);
                ShowPlayer("Fire1 again");
            }
            Host.Hold("Fire2", 1);
            Host.Frames(40);
            ShowPlayer("Fire2 glides in");
            // Until runs as many frames as it takes. The extra frame after it comes before the
            // printout.
            Host.Until(() => player.health == 2);
            Host.Frames(1);
            ShowPlayer("100 energy becomes a life");
            // Waits until some object tagged Key exists, then touches the first one found with the
            // player. Both objects receive the trigger message.
            Host.Until(() => GameObject.FindGameObjectsWithTag("Key").Length > 0);
            EngineLoop.Touch(player.gameObject, GameObject.FindGameObjectsWithTag("Key")[0]);
            Host.Frames(1);
            ShowPlayer("an energy booster touches the player");
            // GetChild(0) needs the holder to hold an electron at this point, whereas the later
            // loop waits for one first.
            EngineLoop.Touch(player.gameObject, attacks.electronHolder.GetChild(0).gameObject);
            Host.Frames(5);
            ShowPlayer("an electron touches the player");
            // These 20 frames, added to the 5 before, give PlayClipEvents time to reach its
            // 20-frame count of TookDamage frames.
            Host.Frames(20);
            ShowPlayer("20 frames later");
            // Each block of 150 frames is 3 s at Time.deltaTime's fixed 0.02 s.
            for (int i = 0; i < 4; i++)
            {
                Host.Frames(150);
                ShowAtom("3 s of attacks");
            }
            // Keeps touching held electrons until Host.Scene() reports "4" or 100 rounds have
            // passed. The inner loop also cuts the 5-frame wait short as soon as that scene
            // appears, so no frame runs after it.
            for (int i = 0; i < 100 && Host.Scene() != "4"; i++)
            {
                // Waits before each touch, because GetChild(0) needs a held electron.
                Host.Until(() => attacks.electronHolder.childCount > 0);
                EngineLoop.Touch(player.gameObject, attacks.electronHolder.GetChild(0).gameObject);
                for (int frame = 0; frame < 5 && Host.Scene() != "4"; frame++)
                {
                    Host.Frames(1);
                }
            }
            ShowPlayer("electrons take the last lives");
        }

        /// <summary>
        /// Only reads state, printing the energy text next to the raw pool, the ring and distance,
        /// health next to the life icons, the damage flags, the camera offset and the loaded scene.
        /// </summary>
        void ShowPlayer(string step)
        {
            Host.Print(step, player.energyText.text + " (pool " + Host.F(player.energy) + "); ring " + player.orbitalTracker + " distance " + Host.F(player.distanceFromTarget)
                + "; health " + player.health + " life icons " + player.lifeCounter.childCount + "; vulnerable " + player.vulnerable + " damage " + player.anim.GetBool("TookDamage")
                + "; camera at " + shaker.transform.localPosition + "; scene loaded " + Host.Scene());
        }

        void ShowAtom(string step)
        {
            // Thrown electrons are Enemy-tagged objects with an EnemyElectron and no parent. Held
            // ones sit under electronHolder, so the held and thrown counts never include the same
            // electron. Each thrown electron is assumed to have a first child for the emitter
            // count.
            GameObject[] thrown = GameObject.FindGameObjectsWithTag("Enemy").Where(e => e.GetComponent<EnemyElectron>() != null && e.transform.parent == null).ToArray();
            Host.Print(step, "rotator " + Host.F(attacks.effectorRotator.eulerAngles.z) + " energy holder " + Host.F(attacks.energyHolder.eulerAngles.z)
                + "; boosters " + attacks.energyHolder.childCount + "; light rays " + lightRay.effectorControl.childCount + "; nucleus pieces " + nucleus.transform.childCount
                + " radius " + Host.F(nucleus.nucleusRadius) + "; electrons held " + attacks.electronHolder.childCount + ", thrown " + thrown.Length
                + " (emitters shown " + thrown.Count(e => e.transform.GetChild(0).gameObject.activeSelf) + ", speeds " + string.Join(" ", thrown.Select(e => Host.F(e.GetComponent<Rigidbody2D>().velocity.magnitude))) + ")");
        }
    }
}
