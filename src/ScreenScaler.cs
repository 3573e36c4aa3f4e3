/*
 * Each frame places the object at a screen position given in percentages, projected through
 * uiCamera, and scales it from its starting scale by the screen width against reference.
 */
using UnityEngine;

public class ScreenScaler : MonoBehaviour
{
	public Vector2 reference  = new Vector2(800,600);            
    private Vector3 startScale;
    public Camera uiCamera;
    public Vector3 position;
    void Start()
    {
        startScale = transform.localScale;
    }
    void Update()
    {
        Scale();
    }
    void Scale()
    {
    
        // position is a percentage of the screen's width (x) and height (y).
        float posX = Screen.width / 100f * position.x;
        float posY = Screen.height / 100f * position.y;
    
        // For example, position (50, 25, 10) on a 1600 by 900 screen gives screen point (800, 225)
        // at depth 10 from uiCamera.
        Vector3 newPos = uiCamera.ScreenToWorldPoint(new Vector3(posX, posY, position.z));
    
        
        float scaleX = Screen.width / reference.x;
        float scaleY = Screen.height / reference.y;

        Vector3 newScale;

        // x and y both use the width ratio; a 1600 wide screen against the 800 reference doubles
        // both.
        newScale.x =  startScale.x * scaleX;
        newScale.y = startScale.y * scaleX;
        newScale.z = startScale.z;

        transform.localScale = newScale;
        
        transform.position = newPos;
        
    }
}
