// The start: starts the services' stand-ins, loads the sign-in scene, in which the Facebook account
// named on the command line (NAME ID) signs in, then the game's scene, then runs the commands read
// from standard input.
using System;
using Services;
using UnityEngine;

using (LocalServices services = new LocalServices())
{
    EngineHost.Reset();
    Scene.Load(services, args.Length >= 2 ? args[0] : null, args.Length >= 2 ? args[1] : null);
    string line;
    while ((line = Console.ReadLine()) != null && Scene.Command(line.Trim()))
    {
    }
}
