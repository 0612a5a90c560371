/*
 * Fades the sprite in from fully transparent white to the colour it had in the editor, adding
 * Time.deltaTime to alpha each frame, so reaching alpha 1 takes about one second; after that the
 * colour is left alone.
 */
using UnityEngine;

public class FlawData : MonoBehaviour
{
    // Start is called before the first frame update
    public string direction = "";
    private Color startColor;
    private bool startBoolean = false;

    void Start()
    {
        startColor = this.GetComponent<SpriteRenderer>().color;
        this.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (!startBoolean)
        {
            if (this.GetComponent<SpriteRenderer>().color.a < startColor.a)
            {
                this.GetComponent<SpriteRenderer>().color =
                    this.GetComponent<SpriteRenderer>().color + new Color(0, 0, 0, Time.deltaTime);
            }
            else
            {
                this.GetComponent<SpriteRenderer>().color = startColor;
                // Latches the fade as done so later frames skip the colour check.
                startBoolean = true;
            }
        }
    }
}
