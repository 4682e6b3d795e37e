using UnityEngine;

public class SkipAllGaCha : MonoBehaviour {
    public UIGatCha uiGC;
    public BoxCollider colliderSkip;
	// Use this for initialization
	void Start () {
	    colliderSkip = GetComponent<BoxCollider>();
	}
	
	// Update is called once per frame
	void Update () {
        // The skip collider is off once every card is drawn, and on again for the next pack.
        colliderSkip.enabled = !uiGC.IsAllCardDrawed();
	}

    void OnClick()
    {
        uiGC._OnAllSkip();
    }
}
