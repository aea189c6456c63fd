using UnityEngine;

/// <summary>
/// The helicopter's control inputs, set by the on-screen controls and the scroller.
/// </summary>
public class BBHelicopterScript : MonoBehaviour {
    public float v;
    public float h;
    public float v_2;
    public float h_2;
    public int rotation_limit;
    public bool isLoosingVelocity;
    public bool hoverNow;
}
