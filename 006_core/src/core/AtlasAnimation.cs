/*
 * Plays a sprite-sheet animation by moving the material's texture offset through a grid of rows
 * and columns. Each Update adds speed to a counter, and when the counter reaches duration the next
 * cell is shown. A looping animation wraps back to the first cell; otherwise it holds the last
 * cell.
 */
using UnityEngine;

namespace core
{
	public class AtlasAnimation : MonoBehaviour 
	{
		public int duration = 8;
		public float xOffset = 0.5f;
		public float yOffset = 0.5f;
		public int row = 2;
		public int column = 2;	
		private int uvIndex;
		private int frameAmount;
		private float counter = 0;
		public float speed = 1;
		public bool loop = true;
		
		public bool isStop = false;
		
		void Start () {
			renderer.material.mainTextureScale  = new Vector2(1.0f/column,1.0f/row);
			frameAmount = row * column;
			// Integer division already floors, so frame 3 of a 2x2
			// sheet gives offset (0.5, 0).
			renderer.material.mainTextureOffset = new Vector2(uvIndex % column * xOffset,1- (1+ Mathf.Round(uvIndex/column)) * yOffset  );
		}
		
		void Update () {
			if(isStop){
				return;
			}
			counter += speed;
			if (counter >= duration) {
				// Keeps the remainder, so a counter of 9 with a duration of 8 leaves 1; only one
				// cell is advanced per Update, even when speed exceeds duration.
				counter = counter % duration;
				uvIndex ++;
				if(loop){
					uvIndex = uvIndex%frameAmount;
					renderer.material.mainTextureOffset = new Vector2(uvIndex % column * xOffset,1- (1+ Mathf.Round(uvIndex/column)) * yOffset  );
				}else if( uvIndex < frameAmount) 
				{
					uvIndex = uvIndex%frameAmount;
					renderer.material.mainTextureOffset = new Vector2(uvIndex % column * xOffset,1- (1+ Mathf.Round(uvIndex/column)) * yOffset );
				}
			}
		}
	}
}
