/*
 * Animates the pot amount text coming in or going out, switching its shader for each direction.
 * resetToDefault restores the transform captured at Start.
 */
using UnityEngine;

public class PotMoneyScript : MonoBehaviour
{
    Vector3 initialPos;
    Quaternion initialRotation;
    Vector3 initialScale;
    // Use this for initialization
    void Start()
    {
        // This pose is captured once, in Start. resetToDefault returns to it, not to any later
        // placement.
        initialPos = gameObject.transform.position;
        initialRotation = transform.rotation;
        initialScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void startPotAmntCommingAnim()
    {
        GetComponent<Animation>().Play("MainPlayerWinPotChips");
        GetComponent<TextMesh>().color = Color.white;
        // Shader.Find looks a shader up by name. The coming animation uses the plain GUI text
        // shader; going and reset use the pot money shader.
        gameObject.GetComponent<Renderer>().material.shader = Shader.Find ("GUI/Text Shader");
    }
    public void startPotAmntGoingAnim()
    {
        GetComponent<Animation>().Play("MainPlayerWinPotChipsGoing");
        gameObject.GetComponent<Renderer>().material.shader = Shader.Find ("GUI/Pot Money Text Shader");
    }

    public void resetToDefault()
    {
        transform.position = initialPos;
        transform.rotation = initialRotation;
        transform.localScale = initialScale;
        gameObject.GetComponent<Renderer>().material.shader = Shader.Find ("GUI/Pot Money Text Shader");
        // Reset leaves the text slightly transparent (alpha 0.88). The coming animation makes it
        // fully opaque white.
        GetComponent<TextMesh>().color = new Color (1f, 1f, 1f, 0.88f);
        
    }
}
