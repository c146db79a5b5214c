using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ensures Start's GetComponent call finds a Text.
/// </summary>
[RequireComponent(typeof(Text))]
public class SetParentColor : MonoBehaviour
{
    public Image image;
     Text text;

    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
    }
    
    // Update is called once per frame
    void Update()
    {
        text.color = image.color;
        // Only an alpha of exactly zero clears the text.
        if (image.color.a == 0)
        {
            text.text = string.Empty;
        }
    }
}
