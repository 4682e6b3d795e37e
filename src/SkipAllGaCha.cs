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
        // Once every card is drawn the skip collider is disabled; nothing here enables it again.
        if (uiGC.IsAllCardDrawed())
	        colliderSkip.enabled = false;
	}

    void OnClick()
    {
        uiGC._OnAllSkip();
    }
}
