/*
 * While the static FlashEnabled is set, tints this object's sprite between white and red, one
 * second each way, keeping its current alpha.
 */
using UnityEngine;
 
public class PlaceholderAssetFlash : MonoBehaviour {

    public static bool FlashEnabled = false;

    private const string PlaceholderMessage = "This will affect the red flashing for placeholder assets. Continue?";
    private SpriteRenderer spriteRenderer;
    private float flashSpeed = 1;

    void Start()
    {
        spriteRenderer = transform.GetComponent<SpriteRenderer>();
    }

	void Update ()
    {
	    if(FlashEnabled)
        {
            // PingPong makes t rise from 0 to 1 and fall back again, so t is 0.5 both at 0.5 s and
            // at 1.5 s.
            float t = Mathf.PingPong(Time.time * flashSpeed, 1f);
            float alpha = spriteRenderer.color.a;
            Color colourA = new Color(1f, 1f, 1f, alpha);
            Color colourB = new Color(1f, 0, 0, alpha);
            spriteRenderer.color = Color.Lerp(colourA, colourB, t);
        }
	}
}
