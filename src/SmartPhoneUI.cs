/*
 * Builds the chat view. AddMessage creates a bubble from the prefab and first moves every earlier
 * bubble up. It then parents, fills, sizes, places and colours the new one and plays a sender
 * sound. Other code reaches this through the static instance set in Awake. The messages list keeps
 * each bubble added so that later moves can find it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SmartPhoneUI : MonoBehaviour {
	
	public Sprite blobSprite;
	public Image screen;
	
	public GameObject messagePrefab;
	
	public static SmartPhoneUI instance;
	
	public Color color1;
	public Color color2;
	
	public AudioClip sender1Sound;
	public AudioClip sender2Sound;
	
	[Serializable]
	public class Message{
		public int sender;
		public SmartPhoneMessage instance;
		public string text;
		public Sprite image;
		
		public float waitTime;
		
		public float height = 100;
		public float widht = 100;
	}
	
	public List<Message> messages = new List<Message>();
	
	void Awake(){
		instance = this;
	}

	public void AddMessage(Message message){
		GameObject go = Instantiate(messagePrefab) as GameObject;
		message.instance = go.GetComponent<SmartPhoneMessage>();
		
		RectTransform rect = message.instance.GetComponent<RectTransform>();
		RectTransform screenRect = screen.GetComponent<RectTransform>();
		
		// MoveUp runs before the new message joins the list, so only older bubbles move; e.g.
		// height 100 lifts each by 120.
		MoveUp(message.height);
		
		message.instance.transform.parent = screen.transform;
		message.instance.transform.localScale = Vector3.one;
				
		// Text wins over image; with neither, only the coloured bubble shows.
		if(message.text!=string.Empty){
			message.instance.SetText(message.text);
		}else if(message.image){
			message.instance.SetSprite(message.image);
		}
		
		rect.sizeDelta = new Vector2(message.widht,message.height);	
		// Both branches use pivot (1,0); sender 0 sits half the screen width right of centre, any
		// other sender the same distance left.
		if(message.sender==0){
			rect.pivot = new Vector2(1,0);
			rect.localPosition = Vector3.right*(screenRect.rect.width/2)+Vector3.zero;
		}else{
			rect.pivot = new Vector2(1,0);
			rect.localPosition = -Vector3.right*(screenRect.rect.width/2)+Vector3.zero;
		}

		// Sender 1 is mirrored on x, with its text and image flipped back so they still read
		// normally.
		if(message.sender==1){
			Vector3 scale = rect.localScale;
			scale.x =-scale.x;
			
			message.instance.textInst.GetComponent<RectTransform>().localScale = new Vector3(-1,1,1);
			message.instance.image.GetComponent<RectTransform>().localScale = new Vector3(-1,1,1);
			
			rect.localScale = scale;
			message.instance.SetColor(color2);
		}else{
			message.instance.SetColor(color1);
		}
		
		// Sender 0 plays sender1Sound and every other sender plays sender2Sound, but only if an
		// AudioSource is present.
		if(audio){
			if(message.sender==0){
				audio.clip = sender1Sound;
			}else{
				audio.clip = sender2Sound;
			}
			audio.Play();
		}
		
		
		messages.Add(message);
		
	}
	
	void MoveUp(float height){
		for (int i = 0; i < messages.Count; i++){
			RectTransform rect = messages[i].instance.GetComponent<RectTransform>();
			
			rect.localPosition += Vector3.up*1.2f*height;
		}
	}
	
	/// <summary>
	/// Adds up the stored heights of all messages.
	/// </summary>
	float GetHeight(){
		float height = 0;
		for (int i = 0; i < messages.Count; i++){
			height += messages[i].height;
		}
		return height;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
