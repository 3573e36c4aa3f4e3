/*
 * Parallax background: the root follows the camera horizontally at a fixed start height. Each
 * layer with a positive dist is shifted vertically and has its texture scrolled by camera movement
 * divided by dist, plus a steady drift from XAnim.
 */
using UnityEngine;

public class BackGround : MonoBehaviour
{
		[System.Serializable]
		public class Layer
		{
				public float dist;
				public GameObject GO;
				public float YMoving = 1;
				public float XAnim;
				private float xOffset;

				float offset;

				public void SetOffset (float off)
				{
						offset = off;
				}

				public float GetOffset ()
				{
						return offset;
				}

				public void AddXOffset (float off)
				{
						xOffset += off;
				}

				public float GetXOffset ()
				{
						// The float remainder keeps the accumulated drift within (-1, 1), e.g. 2.3
						// becomes 0.3 and -2.3 becomes -0.3.
						return (xOffset)%1;
				}
		}

		public Layer[] layers;

		public Vector3 startPos;

		void Start ()
		{
				startPos = transform.position;

				foreach (Layer l in layers) {
						if (!l.GO)
								continue;
						l.SetOffset (l.GO.transform.localPosition.y);
				}
		}

		void LateUpdate ()
		{
				if (!Camera.main || !Hero.instance)
						return;

				float x = startPos.x + Camera.main.transform.position.x;
				float y = Camera.main.transform.position.y - startPos.y;

				Vector3 p = Camera.main.transform.position;
				p.y = startPos.y;
				transform.position = p;

				foreach (Layer l in layers) {
						if (l.dist > 0) {
								if (!l.GO)
										continue;

								Vector3 np = l.GO.transform.position;
								// Layers with a larger dist move less: with y = 20, dist 20 and
								// YMoving 1, the layer sits 20 / 2 = 10 units below camera y plus
								// its start offset.
								np.y = Camera.main.transform.position.y + l.GetOffset () - y / (l.dist / 10) * l.YMoving;
								l.GO.transform.position = np;

								Material m = l.GO.renderer.material;

								l.AddXOffset (l.XAnim * Time.deltaTime);

								m.mainTextureOffset = new Vector2 (x / l.dist + l.GetXOffset (), m.mainTextureOffset.y);
								l.GO.renderer.material = m;
						}
				}
		}
}
