// plain stand-in for Photon's PhotonView: ownership, RPCs and serialization for one process with one local player
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    public int ownerId;
    /// <summary>What this client's last serialization of the view wrote (for the host to see).</summary>
    public object[] lastWritten { get; private set; }

    public PhotonPlayer owner { get { return PhotonNetwork.Find(ownerId); } }
    /// <summary>
    /// A scene view (owner 0) counts as mine for every local player here, whereas Photon counts it
    /// as mine only on the master client.
    /// </summary>
    public bool isMine { get { return ownerId == 0 || ownerId == PhotonNetwork.player.ID; } }

    public void TransferOwnership(int newOwnerId) { ownerId = newOwnerId; }
    public void TransferOwnership(PhotonPlayer newOwner) { TransferOwnership(newOwner == null ? 0 : newOwner.ID); }

    public void RequestOwnership()
    {
        if (isMine) PhotonNetwork.DeliverOwnershipRequest(this, PhotonNetwork.player);
        else Debug.Log("Photon: RequestOwnership of " + this + " sent to " + owner);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (targetPlayer == null) { Debug.LogError("Photon: RPC " + methodName + " has no target player"); return; }
        // An RPC aimed at any player other than the local one is only logged and never runs
        // anywhere, whereas Photon sends it over the network to that player.
        if (targetPlayer != PhotonNetwork.player) { Debug.Log("Photon: RPC " + methodName + " to " + targetPlayer); return; }
        ExecuteRpc(methodName, parameters ?? new object[0]);
    }

    void ExecuteRpc(string methodName, object[] args)
    {
        var info = new PhotonMessageInfo(PhotonNetwork.player, this);
        var calls = new List<KeyValuePair<object, MethodInfo>>();
        var callArgs = new List<object[]>();
        foreach (UnityEngine.MonoBehaviour mb in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
        {
            if (mb == null) continue;
            var seen = new HashSet<MethodInfo>();
            for (Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName || !seen.Add(m.GetBaseDefinition())) continue;
                    if (!m.IsDefined(typeof(PunRPC), true) && !m.GetBaseDefinition().IsDefined(typeof(PunRPC), true)) continue;
                    object[] a = MatchArguments(m.GetParameters(), args, info);
                    if (a == null) continue;
                    calls.Add(new KeyValuePair<object, MethodInfo>(mb, m));
                    callArgs.Add(a);
                }
            }
        }
        if (calls.Count == 0) { Debug.LogError("Photon: PhotonView " + viewID + " has no [PunRPC] method " + methodName + " taking " + args.Length + " argument(s)"); return; }
        Debug.Log("Photon: RPC " + methodName + " executed on " + gameObject.name);
        for (int i = 0; i < calls.Count; i++)
        {
            try { calls[i].Value.Invoke(calls[i].Key, callArgs[i]); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    // The view's components with OnPhotonSerializeView write to or read from the stream.
    internal void Serialize(PhotonStream stream)
    {
        var info = new PhotonMessageInfo(stream.isWriting ? PhotonNetwork.player : owner, this);
        // Every component with a two-argument OnPhotonSerializeView writes or reads the stream
        // here, whereas Photon serializes only the components listed as the view's observed
        // components.
        var observers = Array.FindAll(GetComponents<UnityEngine.MonoBehaviour>(), mb => Host.FindMethod(mb.GetType(), "OnPhotonSerializeView", 2) != null);
        foreach (UnityEngine.MonoBehaviour mb in observers) Host.Send(mb, "OnPhotonSerializeView", stream, info);
        if (stream.isWriting && observers.Length > 0) lastWritten = stream.ToArray();
    }

    static object[] MatchArguments(ParameterInfo[] ps, object[] args, PhotonMessageInfo info)
    {
        object[] call = args;
        if (ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo))
        {
            call = new object[args.Length + 1];
            Array.Copy(args, call, args.Length);
            call[args.Length] = info;
        }
        if (ps.Length != call.Length) return null;
        for (int i = 0; i < ps.Length; i++)
        {
            Type pt = ps[i].ParameterType;
            if (call[i] == null ? (pt.IsValueType && Nullable.GetUnderlyingType(pt) == null) : !pt.IsInstanceOfType(call[i])) return null;
        }
        return call;
    }

    public override string ToString()
    {
        return "View " + viewID + " on " + (this == null ? "(destroyed)" : gameObject.name) + (ownerId == 0 ? " (scene)" : "");
    }
}
