/*
 * Maps each scene name to a call that builds that scene and plays it, and Main runs the one named
 * by the first argument. With no argument it prints usage and the scene list and returns 0. An
 * unknown name prints the same text and returns 1.
 */
using System;
using System.Collections.Generic;

namespace Example
{
    /// <summary>
    /// The start: builds the named scene in code and plays it with scripted input.
    /// </summary>
    public static class Program
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
        {
            ["menu"] = () => MenuScene.Build().Play(),
            ["ball"] = () => BallScene.Build().Play(),
            ["fps"] = () => FpsScene.Build().Play(),
            ["charge"] = () => ChargeScene.Build().Play(),
            ["orbit"] = () => OrbitScene.Build().Play(),
            ["portal"] = () => PortalScene.Build().Play(),
            ["guess"] = () => GuessScene.Build().Play(),
            ["nucleus"] = () => NucleusScene.Build().Play(),
        };

        public static int Main(string[] args)
        {
            if (args.Length == 0 || !scenes.ContainsKey(args[0]))
            {
                Console.WriteLine("usage: dotnet run --project example -- SCENE");
                Console.WriteLine("scenes: " + string.Join(" ", scenes.Keys));
                return args.Length == 0 ? 0 : 1;
            }
            // Only args[0] is read, and any further arguments are ignored.
            scenes[args[0]]();
            return 0;
        }
    }
}
