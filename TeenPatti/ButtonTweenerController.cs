using UnityEngine;

public class ButtonTweenerController : MonoBehaviour {
    private Vector3 pos;
    // Use this for initialization
    void Start () {

    }
    
    // Update is called once per frame
    void Update () {
        
    }
    
    void OnEnable(){
        pos = this.transform.position;
    }
    
    void OnDisable(){
        // Undo any tween movement made while enabled by restoring the position captured in
        // OnEnable, then rewind the tweener so the next enable plays from the start.
        this.transform.position = pos;
        TweenPosition tweener = GetComponent<TweenPosition>();
        tweener.enabled = true;  
        tweener.ResetToBeginning();
        
    }
    
    
}
