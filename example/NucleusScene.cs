/*
 * Builds a nucleus object in code with proton and neutron prefabs and an empty holder under it,
 * then runs single frames. It sets increaseSize three times and recalculate once, and after each
 * frame prints how many pieces the holder has, each piece's name and local position, and the
 * nucleus radius.
 */
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// J14: a nucleus that grows by a proton and a neutron at a time.
    /// </summary>
    public class NucleusScene
    {
        public Nucleus nucleus;

        public static NucleusScene Build()
        {
            Host.Reset();
            var scene = new NucleusScene();
            scene.nucleus = new GameObject("Nucleus").AddComponent<Nucleus>();
            scene.nucleus.proton = EngineLoop.Prefab("Proton");
            scene.nucleus.neutron = EngineLoop.Prefab("Neutron");
            scene.nucleus.protonHolder = Host.Make("Proton Holder", scene.nucleus.transform, Vector3.zero).transform;
            return scene;
        }

        public void Play()
        {
            Host.Frames(1);
            Show("first frame");
            for (int i = 0; i < 3; i++)
            {
                nucleus.increaseSize = true;
                Host.Frames(1);
                Show("increaseSize");
            }
            nucleus.recalculate = true;
            Host.Frames(1);
            Show("recalculate");
        }

        void Show(string step)
        {
            Transform holder = nucleus.protonHolder;
            // Strips the "(Clone)" suffix from each child's name, so a copy of the Proton prefab
            // prints as Proton followed by its local position.
            string pieces = string.Join(" ", Enumerable.Range(0, holder.childCount).Select(i => holder.GetChild(i).name.Replace("(Clone)", "") + " " + holder.GetChild(i).localPosition));
            Host.Print(step, "pieces " + holder.childCount + ", radius " + Host.F(nucleus.nucleusRadius) + ": " + pieces);
        }
    }
}
