/*
 * One chat bubble: SetText or SetSprite turns on and fills its text or image child, and SetColor
 * tints the bubble's own Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmartPhoneMessage : MonoBehaviour {
	
	public Text textInst;
	public Image image;
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SetText(string text){
		textInst.gameObject.SetActive(true);
		textInst.text = text;
	}
	
	public void SetSprite(Sprite sprite){
		image.gameObject.SetActive(true);
		image.sprite = sprite;
	}
	
	public void SetColor(Color col){
		GetComponent<Image>().color = col;
	}
}
