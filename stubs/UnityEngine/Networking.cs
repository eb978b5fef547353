// Stand-in for the Unity engine's old networking layer (UnityEngine.Networking), written from this
// project's callers: there are no clients, and the host says whether it runs as server. Not the engine's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer
        {
            get { return NetworkServer.active; }
        }
    }

    public static class NetworkServer
    {
        public static bool active;      // set by the host
        public static readonly HashSet<GameObject> spawned = new HashSet<GameObject>();

        public static void Spawn(GameObject obj_)
        {
            spawned.Add(obj_);
        }
    }

    public class SyncVarAttribute : Attribute
    {
    }

    public class ClientRpcAttribute : Attribute
    {
    }

    public class CommandAttribute : Attribute
    {
    }
}
