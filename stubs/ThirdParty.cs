// plain stand-in for asset-store scripts the game only names or switches off
public class ThirdPersonController : UnityEngine.MonoBehaviour { }
public class MouseOrbitImproved : UnityEngine.MonoBehaviour { }
