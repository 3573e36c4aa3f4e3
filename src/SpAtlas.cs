/*
 * An asset that holds atlas settings and results: size, trim and padding defaults, a dirty flag,
 * the packed texture, and the lists of sources and sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpAtlas : ScriptableObject {
	public bool          AutoUpdate;
	public bool          ForceSquare    = false;
	public bool          Dirty          = true;
	
	public bool          DefaultTrim    = true;
	public int           DefaultPadSize = 1;
	
	public string        Identifier;

	public int           Width;
	public int           Height;
	
	public SpPadStyle    DefaultPadStyle;
	
	public Texture2D     Texture;
	
	public List<SpSource> Sources   = new List<SpSource>();
	public List<Sprite>   Sprites   = new List<Sprite>();
	
}
