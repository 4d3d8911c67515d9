// plain stand-in for Photon's PhotonNetwork: one process, one local player who is also the master client
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public static class PhotonNetwork
{
    static readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    static int lastViewId;
    const float sendInterval = 0.1f;   // the service's default send rate: 10 a second
    static float nextSend;

    public static PhotonPlayer player { get; private set; }
    public static Room room { get; private set; }
    /// <summary>
    /// Fixed at true in this stub, whereas in PUN only the room's master client gets true.
    /// </summary>
    public static bool isMasterClient { get { return true; } }
    public static PhotonPlayer[] playerList { get { return players.ToArray(); } }
    public static PhotonPlayer[] otherPlayers { get { return players.FindAll(p => p != player).ToArray(); } }

    static PhotonNetwork() { Reset(); }

    internal static void Reset()
    {
        players.Clear();
        lastViewId = 0;
        nextSend = 0;
        room = new Room();
        player = new PhotonPlayer(1);
    }

    internal static void Register(PhotonPlayer p)
    {
        players.RemoveAll(q => q.ID == p.ID);
        players.Add(p);
    }

    internal static PhotonPlayer Find(int id)
    {
        if (id == 0) return null;
        return players.Find(p => p.ID == id);
    }

    /// <summary>
    /// The object is created only on this client; PUN also sends the instantiation to the room's
    /// other clients, and it checks that a room is joined, which this stub does not.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null) { Debug.LogError("Photon: failed to Instantiate prefab " + prefabName + ": not found in Resources"); return null; }
        if (prefab.GetComponent<PhotonView>() == null) { Debug.LogError("Photon: failed to Instantiate prefab " + prefabName + ": it has no PhotonView"); return null; }
        GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
        PhotonView view = go.GetComponent<PhotonView>();
        view.viewID = player.ID * 1000 + (++lastViewId);
        view.ownerId = player.ID;
        Debug.Log("Photon: Instantiate " + prefabName);
        return go;
    }

    /// <summary>
    /// The object is removed only on this client, while PUN also removes it on the room's other
    /// clients.
    /// </summary>
    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null) { Debug.LogError("Photon: Destroy of a null GameObject"); return; }
        PhotonView view = targetGo.GetComponent<PhotonView>();
        if (view == null) { Debug.LogError("Photon: cannot Destroy " + targetGo.name + ": it has no PhotonView"); return; }
        if (view.ownerId != 0 && view.ownerId != player.ID) { Debug.LogError("Photon: cannot Destroy " + targetGo.name + ": it is owned by " + view.owner); return; }
        Debug.Log("Photon: Destroy " + targetGo.name);
        UnityEngine.Object.Destroy(targetGo);
    }

    // The service's part of a frame: at the send rate, each view this client owns writes its state.
    internal static void RunViewUpdate()
    {
        if (Time.time + 1e-4f < nextSend) return;
        nextSend = Time.time + sendInterval;
        // Each owned view writes its state, but nothing is sent to another client, unlike PUN,
        // which sends the written stream to the room.
        foreach (PhotonView view in UnityEngine.Object.FindObjectsOfType<PhotonView>())
            if (view.isMine) view.Serialize(new PhotonStream(true, null));
    }

    internal static void Deliver(PhotonView view, object[] data)
    {
        if (view.isMine) { Debug.LogError("Photon: " + view + " is this client's own: nothing is delivered to it"); return; }
        view.Serialize(new PhotonStream(false, data));
    }

    internal static void DeliverOwnershipRequest(PhotonView view, PhotonPlayer requester)
    {
        object[] message = { view, requester };
        foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
        {
            if (mb == null) continue;
            for (System.Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod("OnOwnershipRequest", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(object[]) }, null);
                if (m == null) continue;
                try { m.Invoke(mb, new object[] { message }); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                break;
            }
        }
    }
}
