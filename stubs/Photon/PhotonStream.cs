// plain stand-in for Photon's PhotonStream: what the writing side appends, the reading side takes in order
using System.Collections.Generic;
using UnityEngine;

public class PhotonStream
{
    readonly bool write;
    readonly List<object> data;
    int next;

    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public bool isWriting { get { return write; } }
    public bool isReading { get { return !write; } }
    public int Count { get { return data.Count; } }
    public object[] ToArray() { return data.ToArray(); }

    public void SendNext(object obj)
    {
        if (!write) { Debug.LogError("Photon: cannot SendNext on a stream that is reading"); return; }
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        if (write) { Debug.LogError("Photon: cannot ReceiveNext on a stream that is writing"); return null; }
        // Reading past the end logs an error and returns null here, whereas Photon's ReceiveNext
        // indexes its data directly and throws.
        if (next >= data.Count) { Debug.LogError("Photon: ReceiveNext read past the end of the stream"); return null; }
        return data[next++];
    }

    void Serial<T>(ref T value)
    {
        if (write) data.Add(value);
        else if (next < data.Count) value = (T)data[next++];
    }

    public void Serialize(ref string value) { Serial(ref value); }
    public void Serialize(ref int value) { Serial(ref value); }
    public void Serialize(ref float value) { Serial(ref value); }
    public void Serialize(ref bool value) { Serial(ref value); }
    public void Serialize(ref Vector3 value) { Serial(ref value); }
    public void Serialize(ref Quaternion value) { Serial(ref value); }
}
