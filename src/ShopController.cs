using UnityEngine;

public class ShopController : MonoBehaviour
{
    public GameObject shop;
	void Start () 
    {
        Debug.Log("Shop : " + gameObject.name);
	}
    public void Show()
    {
        shop.SetActive(true);
        Time.timeScale = 0f;
    }
	
	void Update () 
    {
        // Re-applies the pause every frame while the panel is active.
        if(shop.activeSelf)
		{
			Time.timeScale = 0;
		}
		if(Input.GetKeyDown(KeyCode.I))
		{
			In();
		}
	}
	
	void In()
	{
		if(shop.activeSelf)
		{
			Close ();
		}
		else
		{
			Show ();
		}
	}
	public void Close()
    {
		Debug.Log("Shop Closed");
        // Closing always sets the time scale to 1, whatever it was before Show.
        Time.timeScale = 1f;
		Game.instance.Save ();
        shop.SetActive(false);
    }
}
