using UnityEngine;

/// <summary>
/// Networked player: moves with the joystick on the owning client and takes the bots' bites by RPC.
/// </summary>
public class mainCharacterCtrlMulti : Photon.MonoBehaviour
{
    public Transform prawaReka;
    public int flagaAktywna;
    public Renderer ren;
    public int hpWartosc = 500;
    public Transform tabelaItemow, tabelaItemow2, tabelaItemowDolna;
    public float _speedMovement;

    void FixedUpdate()
    {
        // Only the owner drives this player; the other copies follow the network.
        if (photonView.isMine)
        {
            Vector3 _vecKeys = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical"), 0);
            GetComponent<CharacterController>().SimpleMove(transform.TransformDirection(_vecKeys.x, 0, _vecKeys.y) * _speedMovement);
        }
    }

    [PunRPC]
    public void graczDostalOdBota()
    {
        // Integer Random.Range excludes 6, so a bite costs 3 to 5 HP, as in single player.
        hpWartosc = Mathf.Max(hpWartosc - Random.Range(3, 6), 0);
        instalujDaneMulti idm = GetComponent<instalujDaneMulti>();
        idm.hp.text = hpWartosc + " HP";
        if (hpWartosc <= 0)
        {
            ren.gameObject.SetActive(false);
            idm.koniecGryLvl();
        }
    }
}
