// plain stand-in for Photon's PhotonPlayer and Room (custom properties kept locally)
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    public readonly int ID;
    public Hashtable customProperties = new Hashtable();

    public PhotonPlayer(int id) { ID = id; PhotonNetwork.Register(this); }

    public bool IsLocal { get { return PhotonNetwork.player == this; } }
    public void SetCustomProperties(Hashtable propertiesToSet) { customProperties.Merge(propertiesToSet); }
    public override string ToString() { return "#" + ID.ToString("00"); }
}

public class Room
{
    public Hashtable customProperties = new Hashtable();
    public void SetCustomProperties(Hashtable propertiesToSet) { customProperties.Merge(propertiesToSet); }
}
