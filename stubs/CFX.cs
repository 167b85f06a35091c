// Stand-in for the particle pack's two helpers, which stop a looped effect and destroy it when it
// ends; no particles are played here, so they are empty components.
using UnityEngine;

public class CFX_AutoStopLoopedEffect : MonoBehaviour {
}

public class CFX_AutoDestructShuriken : MonoBehaviour {
}
