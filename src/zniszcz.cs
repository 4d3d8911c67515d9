/*
 * Removes its object czasDoZniszczenia seconds after Start. In multi mode the owning client
 * removes it over the network and other clients remove it only locally.
 */
using UnityEngine;

public class zniszcz : MonoBehaviour {

    public float czasDoZniszczenia;
    public bool multi;
    public PhotonView pv;

	// Use this for initialization
	void Start () {
            if(multi)
            {
            // pv is fetched only in multi mode, replacing any value set in the Inspector.
            pv = transform.GetComponent<PhotonView>();
            }
            Invoke("zniszczObiekt", czasDoZniszczenia);

	}

    void zniszczObiekt()
    {
        if(multi)
        {
            if (pv.owner == PhotonNetwork.player)
            {

                PhotonNetwork.Destroy(this.gameObject);
            }
            
            else
            {
                GameObject.Destroy(this.gameObject);
            }
        }else
        {
            GameObject.Destroy(this.gameObject);
        }
    }
	

}
